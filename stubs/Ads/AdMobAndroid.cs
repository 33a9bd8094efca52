// Stand-in for the AdMob ad plug-in: each call prints what it would show, request or remove;
// no event is raised by itself.
using System;
using UnityEngine;

public enum AdMobAndroidAd { Banner, MRectangle, Banner728x90, SmartBanner }

public enum AdMobAdPlacement { TopLeft }

public static class AdMobAndroidManager
{
	public static Action dismissingScreenEvent;
	public static Action<string> failedToReceiveAdEvent;
	public static Action leavingApplicationEvent;
	public static Action presentingScreenEvent;
	public static Action receivedAdEvent;
	public static Action interstitialDismissingScreenEvent;
	public static Action<string> interstitialFailedToReceiveAdEvent;
	public static Action interstitialLeavingApplicationEvent;
	public static Action interstitialPresentingScreenEvent;
	public static Action interstitialReceivedAdEvent;
}

public static class AdMobAndroid
{
	public static void init(string publisherId) { Debug.Log("AdMob: init " + publisherId); }

	public static void setTestDevices(string[] devices) { Debug.Log("AdMob: test devices " + string.Join(", ", devices)); }

	/// <summary>
	/// Only logs in this stub; the AdMob plug-in itself puts a banner ad on screen.
	/// </summary>
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) { Debug.Log("AdMob: show banner " + type + " at " + placement); }

	public static void destroyBanner() { Debug.Log("AdMob: remove banner"); }

	public static void requestInterstital(string publisherId) { Debug.Log("AdMob: request interstitial " + publisherId); }

	public static void displayInterstital() { Debug.Log("AdMob: show interstitial"); }
}
