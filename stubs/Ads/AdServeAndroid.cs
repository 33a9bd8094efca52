// Stand-in for the AdServe ad plug-in: each call prints what it would show, request or remove;
// the request URL is never contacted and no event is raised by itself.
using System;
using UnityEngine;

namespace MS.Social.AdServe
{
	public enum AdServeAndroidAd { Ad320x50, Ad300x250, Ad728x90 }

	public enum AdServeAdPlacement { TopLeft }

	public static class AdServeAndroidManager
	{
		public static Action adClickedEvent, adClosedEvent, adShownEvent, adLoadSucceededEvent, failedToReceiveAdEvent;
	}

	public static class AdServeAndroid
	{
		public static void init(string zoneId, string requestUrl) { Debug.Log("AdServe: init zone " + zoneId); }

		public static void createBanner(AdServeAndroidAd type, AdServeAdPlacement placement) { Debug.Log("AdServe: show banner " + type + " at " + placement); }

		public static void destroyBanner() { Debug.Log("AdServe: remove banner"); }

		public static void requestInterstital(string zoneId, string requestUrl) { Debug.Log("AdServe: request interstitial zone " + zoneId); }

		public static void displayInterstital() { Debug.Log("AdServe: show interstitial"); }

		public static bool isTablet() { return false; }
	}
}
