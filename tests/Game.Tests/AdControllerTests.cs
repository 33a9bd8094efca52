using System.Reflection;
using MS.Social.AdServe;
using UnityEngine;
using Xunit;

public class AdControllerTests : World
{
	/// <summary>
	/// Offset into Output of the text already returned; it starts at zero, so the first call
	/// returns everything.
	/// </summary>
	int mark;

	// What the ad stand-ins printed since the last call.
	string Shown()
	{
		string all = Output;
		// Output must only grow: if it were shorter than mark, Substring would throw
		// ArgumentOutOfRangeException.
		string news = all.Substring(mark);
		mark = all.Length;
		return news;
	}

	static string Zone(string field)
	{
		// A field name the controller lacks makes GetField return null and GetValue throw
		// NullReferenceException.
		return (string)typeof(RRAndroidAdController).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	static void AdServeFails() { AdServeAndroidManager.failedToReceiveAdEvent(); }

	const string ADSERVE_BANNER = "AdServe: show banner Ad320x50";
	const string ADMOB_SMART = "AdMob: show banner SmartBanner";
	/// <summary>
	/// The trailing " at" keeps this from matching a smart banner: "show banner SmartBanner" does
	/// not contain "show banner Banner at".
	/// </summary>
	const string ADMOB_BANNER = "AdMob: show banner Banner at";

	[Fact]
	public void BannerFallsBackFromAdServeToAdMobSmartToAdMobBannerAndBack()
	{
		Run("wait 2");
		Shown();
		Run("tap UI_BUTTON_OPTIONS");
		string s = Shown();
		Assert.Contains("AdServe: init zone " + Zone("PHONE_320x50"), s);
		Assert.Contains(ADSERVE_BANNER, s);

		AdServeFails();
		s = Shown();
		Assert.Contains("AdServe: remove banner", s);
		Assert.Contains(ADMOB_SMART, s);

		AdMobAndroidManager.failedToReceiveAdEvent("no fill");
		s = Shown();
		Assert.Contains(ADMOB_BANNER, s);
		Assert.DoesNotContain(ADMOB_SMART, s);

		AdMobAndroidManager.failedToReceiveAdEvent("no fill");
		s = Shown();
		Assert.Contains("AdMob: remove banner", s);
		Assert.Contains(ADSERVE_BANNER, s);
		Assert.DoesNotContain("AdMob: show", s);
	}

	[Fact]
	public void FullScreenFallsBackThroughInterstitialsToMediumRectangles()
	{
		Run("wait 2", "scene race_results", "wait 0.1");
		string s = Shown();
		Assert.Contains("AdServe: request interstitial zone " + Zone("INTERSTITIAL_VIDEO"), s);

		AdServeFails();
		s = Shown();
		Assert.Contains("AdServe: request interstitial zone " + Zone("INTERSTITIAL_FULL_SCREEN"), s);

		AdServeFails();
		Assert.Contains("AdMob: request interstitial", Shown());

		AdMobAndroidManager.interstitialFailedToReceiveAdEvent("no fill");
		s = Shown();
		Assert.Contains("AdServe: init zone " + Zone("PHONE_MED_300x250"), s);
		Assert.Contains("AdServe: show banner Ad300x250", s);

		// The medium rectangle falls back to AdMob's medium rectangle, not to a banner.
		AdServeFails();
		s = Shown();
		Assert.Contains("AdMob: show banner MRectangle", s);
		Assert.DoesNotContain(ADMOB_SMART, s);
		Assert.DoesNotContain(ADMOB_BANNER, s);
	}

	[Fact]
	public void ALoadedAdServeInterstitialIsDisplayed()
	{
		Run("wait 2");
		RRAndroidAdController.Instance.ShowFullScreenAd();
		AdServeAndroidManager.adLoadSucceededEvent();
		Assert.Contains("AdServe: show interstitial", Shown());
		AdMobAndroidManager.interstitialReceivedAdEvent();
		Assert.Contains("AdMob: show interstitial", Shown());
	}

	[Fact]
	public void FullVersionShowsNoAd()
	{
		GoogleIAB.MarkBought(CONST.BUNDLE3);
		Run("wait 2");
		Assert.True(CONST.IS_FULL_VERSION);
		Shown();
		Run("tap UI_BUTTON_OPTIONS", "wait 0.1", "scene race_results", "wait 1");
		RRAndroidAdController.Instance.ShowMainAd();
		RRAndroidAdController.Instance.ShowFullScreenAd();
		string s = Shown();
		Assert.DoesNotContain("show banner", s);
		Assert.DoesNotContain("request interstitial", s);
	}
}
