using UnityEngine;

#if UNITY_ANDROID
using MS.Social.AdServe;
#endif

public class RRAndroidAdController : MonoBehaviour
{
	public static bool IS_TEST_MODE = false;

	public static bool FORCE_ADSERVE_BANNER = false;
	public static bool FORCE_ADMOB_BANNER = false;
	public static bool FORCE_ADSERVE_FULL = false;
	public static bool FORCE_ADMOB_FULL = false;

	public static string ADMOB_ID = "YOUR_ADMOB_PUBLISHER_ID"; // Android ID
	private static string REQUEST_URL = "http://ads.example/ads/md.request.php";

	private static string PHONE_320x50 = "YOUR_ADSERVE_PHONE_320x50_ZONE_ID";
	private static string PHONE_MED_300x250 = "YOUR_ADSERVE_PHONE_300x250_ZONE_ID";

	private static string TABLET_320x50 = "YOUR_ADSERVE_TABLET_320x50_ZONE_ID";
	private static string TABLET_BANNER_728x90 = "YOUR_ADSERVE_TABLET_728x90_ZONE_ID";
	private static string TABLET_MED_300x250 = "YOUR_ADSERVE_TABLET_300x250_ZONE_ID";

	private static string INTERSTITIAL_FULL_SCREEN = "YOUR_ADSERVE_INTERSTITIAL_ZONE_ID";
	private static string INTERSTITIAL_VIDEO = "YOUR_ADSERVE_VIDEO_ZONE_ID";

	private eAdType currentAdType = eAdType.None;
	private eAdSystem currentAdSystem = eAdSystem.None;
	private eAdState currentAdState = eAdState.None;

	public static RRAndroidAdController Instance;

	private bool hasInitialized = false;

	private static bool adPaused = false;

	void Awake ()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start ()
	{
		#if UNITY_ANDROID
		AdMobAndroidManager.dismissingScreenEvent += dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent += leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent += presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
		AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent += interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent += interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;

		AdServeAndroidManager.adClickedEvent += adClicked;
		AdServeAndroidManager.adClosedEvent += adClosed;
		AdServeAndroidManager.adShownEvent += adShown;
		AdServeAndroidManager.adLoadSucceededEvent += adLoadSucceeded;
		AdServeAndroidManager.failedToReceiveAdEvent += failedToReceiveAd;
		#endif

		Initialize ();
	}

	public void Initialize ()
	{
		if (hasInitialized == false)
		{
			#if UNITY_ANDROID
			if (CONST.IS_FULL_VERSION == false)
				{
				AdMobAndroid.init (ADMOB_ID);
				if (IS_TEST_MODE == true)
					{
					AdMobAndroid.setTestDevices (new string[] { "TEST_DEVICE_ID_1", "TEST_DEVICE_ID_2", "TEST_DEVICE_ID_3" });
					}
				}
			#endif
			hasInitialized = true;
			}
		}

	#if UNITY_ANDROID
	/*
	 * AdMob Smart Banner Listeners
	 */

	void dismissingScreenEvent ()
		{
		Debug.Log ("dismissingScreenEvent");
		}

	void failedToReceiveAdEvent (string error)
		{
		Debug.Log ("failedToReceiveAdEvent: " + error);

		if (currentAdState == eAdState.AdMobSmart)
			{
			ShowAdMobBanner ();
			}
		else
			{
			RemoveBannerAd ();
			ShowMainAd ();
			}
		}

	void leavingApplicationEvent ()
		{
		Debug.Log ("leavingApplicationEvent");
		}

	void presentingScreenEvent ()
		{
		Debug.Log ("presentingScreenEvent");
		}

	void receivedAdEvent ()
		{
		Debug.Log ("receivedAdEvent");
		}

	void interstitialDismissingScreenEvent ()
		{
		Debug.Log ("interstitialDismissingScreenEvent");
		}

	void interstitialFailedToReceiveAdEvent (string error)
		{
		Debug.Log ("interstitialFailedToReceiveAdEvent: " + error);

		ShowAdServeMedium ();
		}

	void interstitialLeavingApplicationEvent ()
		{
		Debug.Log ("interstitialLeavingApplicationEvent");
		}

	void interstitialPresentingScreenEvent ()
		{
		Debug.Log ("interstitialPresentingScreenEvent");
		}

	void interstitialReceivedAdEvent ()
		{
		Debug.Log ("interstitialReceivedAdEvent");

		AdMobAndroid.displayInterstital ();
		}


	/*
	 * AdServe Listeners
	 */
	void adClicked ()
		{
		Debug.Log ("adClicked");
		}

	void adClosed ()
		{
		Debug.Log ("adClosed");
		}

	void adShown ()
		{
		Debug.Log ("adShown");
		}

	void adLoadSucceeded ()
		{
		Debug.Log ("adLoadSucceeded");
		if (currentAdState == eAdState.AdServeInterstitial || currentAdState == eAdState.AdServeInterstitialVideo)
			{
			AdServeAndroid.displayInterstital ();
			}
		}

	void failedToReceiveAd ()
		{
		Debug.Log ("failedToReceiveAd");

		if (currentAdState == eAdState.AdServeInterstitial)
			{
			ShowAdMobInterstitial ();
			}
		else
			if (currentAdState == eAdState.AdServeInterstitialVideo)
			{
			ShowAdServeInterstitial ();
			}
		else if (currentAdState == eAdState.AdServe300x250)
			{
			ShowAdMobMedium ();
			}
		else if (currentAdState == eAdState.AdServe728x90)
			{
			currentAdState = eAdState.AdServe320x50;
			AdServeAndroid.init (TABLET_320x50, REQUEST_URL);
			AdServeAndroid.createBanner (AdServeAndroidAd.Ad320x50, AdServeAdPlacement.TopLeft);
			}
		else
			{
			ShowAdMobBanner ();
			}

		}
		#endif

	public void HideAd ()
	{
		RemoveBannerAd ();
	}

	public bool IsBannerAdShowing ()
	{
		if (currentAdState == eAdState.AdMob320x50 || currentAdState == eAdState.AdServe320x50 || currentAdState == eAdState.AdMobSmart)
			return true;
		else
			return false;
	}

	public void PauseAd ()
	{
		adPaused = true;

		RemoveBannerAd ();

	}

	public void ResumeAd ()
	{
		adPaused = false;
		ShowMainAd ();
	}


	public void ShowMainAd ()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
			{
			Debug.Log ("Internet access not available!");
			return;
			}
		if (CONST.IS_FULL_VERSION == true)
			{
			return;
			}
		if (currentAdType == eAdType.InterstitialType)
			{
			RemoveInterstitialAd ();
			}
		if (currentAdType == eAdType.BannerType)
			{
			return;
			}

		Debug.Log ("ShowMainAd");
		if (FORCE_ADSERVE_BANNER == true)
			{
			ShowAdServeBanner ();
			return;
			}
		if (FORCE_ADMOB_BANNER == true)
			{
			ShowAdMobBanner ();
			return;
			}
		ShowAdServeBanner ();
	}
	public void ShowFullScreenAd ()
	{
		if (CONST.IS_FULL_VERSION == true)
			{
			return;
			}
		RemoveBannerAd ();
		if (FORCE_ADSERVE_FULL == true)
			{
			ShowAdServeInterstitial ();
			return;
			}
		if (FORCE_ADMOB_FULL == true)
			{
			ShowAdMobInterstitial ();
			return;
			}
		ShowAdServeInterstitial ();
	}


	/*
	 * Interstitials
	 */
	private void ShowiAdInterstitial ()
	{
	}

	private void ShowAdServeInterstitial ()
	{	
		#if UNITY_ANDROID 
		currentAdType = eAdType.InterstitialType;
		currentAdSystem = eAdSystem.AdServe;

		if (currentAdState == eAdState.AdServeInterstitialVideo)
			{
			currentAdState = eAdState.AdServeInterstitial;
			AdServeAndroid.requestInterstital (INTERSTITIAL_FULL_SCREEN, REQUEST_URL);
			}
		else
			{
			currentAdState = eAdState.AdServeInterstitialVideo;
			AdServeAndroid.requestInterstital (INTERSTITIAL_VIDEO, REQUEST_URL);
			}
		#endif
		
	}

	private void ShowAdMobInterstitial ()
	{		
		#if UNITY_ANDROID
		currentAdType = eAdType.InterstitialType;
		currentAdSystem = eAdSystem.AdMob;
		currentAdState = eAdState.AdMobInterstitial;

		AdMobAndroid.requestInterstital (ADMOB_ID);
		#endif
	}

	/*
	 * Medium Rect 300x250
	 */

	private void ShowMRECiAd ()
	{
	}

	private void ShowAdMobMedium ()
	{
		#if UNITY_ANDROID 
		currentAdType = eAdType.BannerType;
		currentAdSystem = eAdSystem.AdMob;
		currentAdState = eAdState.AdMob320x250;

		AdMobAndroid.createBanner (AdMobAndroidAd.MRectangle, AdMobAdPlacement.TopLeft);
		#endif
	}

	private void ShowAdMobiPad468x60 ()
	{
	}

	private void ShowAdServeMedium ()
	{
		#if UNITY_ANDROID 
		currentAdType = eAdType.BannerType;
		currentAdSystem = eAdSystem.AdServe;
		currentAdState = eAdState.AdServe300x250;

		if (isTablet ())
			{
			AdServeAndroid.init (TABLET_MED_300x250, REQUEST_URL);
			AdServeAndroid.createBanner (AdServeAndroidAd.Ad300x250, AdServeAdPlacement.TopLeft);

			}
		else
			{
			AdServeAndroid.init (PHONE_MED_300x250, REQUEST_URL);
			AdServeAndroid.createBanner (AdServeAndroidAd.Ad300x250, AdServeAdPlacement.TopLeft);
			}
		#endif
	}

	/*
	 * Banner
	 */
	private void ShowiAd ()
	{
		#if UNITY_ANDROID
		DestroyAdMob ();
		DestroyAdServe ();
		#endif
	}

	private void ShowAdMobBanner ()
	{
		#if UNITY_ANDROID 
		DestroyiAd ();
		DestroyAdServe ();

		currentAdType = eAdType.BannerType;
		currentAdSystem = eAdSystem.AdMob;

		if (isTablet ())
			{
			currentAdState = eAdState.AdMob728x90;
			AdMobAndroid.createBanner (AdMobAndroidAd.Banner728x90, AdMobAdPlacement.TopLeft);
			}
		else
			if (currentAdState == eAdState.AdMobSmart)
			{
			currentAdState = eAdState.AdMob320x50;
			AdMobAndroid.createBanner (AdMobAndroidAd.Banner, AdMobAdPlacement.TopLeft);
			}
		else
			{
			currentAdState = eAdState.AdMobSmart;
			AdMobAndroid.createBanner (AdMobAndroidAd.SmartBanner, AdMobAdPlacement.TopLeft);
			}
		#endif
	}

	private void ShowAdServeBanner ()
	{
		#if UNITY_ANDROID 
		DestroyiAd ();
		DestroyAdMob ();

		currentAdType = eAdType.BannerType;
		currentAdSystem = eAdSystem.AdServe;

		if (isTablet ())
			{
			currentAdState = eAdState.AdServe728x90;
			AdServeAndroid.init (TABLET_BANNER_728x90, REQUEST_URL);
			AdServeAndroid.createBanner (AdServeAndroidAd.Ad728x90, AdServeAdPlacement.TopLeft);
			}
		else
			{
			currentAdState = eAdState.AdServe320x50;
			AdServeAndroid.init (PHONE_320x50, REQUEST_URL);
			AdServeAndroid.createBanner (AdServeAndroidAd.Ad320x50, AdServeAdPlacement.TopLeft);
			}
		#endif
	}


	/*
	 * Remove Ad
	 */


	private void RemoveInterstitialAd ()
	{
		currentAdType = eAdType.None;
		currentAdSystem = eAdSystem.None;
		currentAdState = eAdState.None;
	}

	private void RemoveBannerAd ()
	{
		DestroyiAd ();
		DestroyAdMob ();
		DestroyAdServe ();

		currentAdType = eAdType.None;
		currentAdSystem = eAdSystem.None;
		currentAdState = eAdState.None;
	}

	private void DestroyiAd ()
	{
	}

	private void DestroyAdMob ()
	{
		#if UNITY_ANDROID
		if (currentAdSystem == eAdSystem.AdMob)
			{
			currentAdState = eAdState.None;
			AdMobAndroid.destroyBanner ();
			}
		#endif
	}

	private void DestroyAdServe ()
	{
		#if UNITY_ANDROID
		if (currentAdSystem == eAdSystem.AdServe)
			{
			currentAdState = eAdState.None;
			AdServeAndroid.destroyBanner ();
			}
		#endif
	}

	private bool isTablet ()
	{
		#if UNITY_ANDROID
		return AdServeAndroid.isTablet (); 
		#else
		return false;
		#endif
	}
}
