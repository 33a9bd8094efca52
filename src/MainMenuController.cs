/*
 * Runs the main menu screen. Awake creates a menu prefab chosen by the configured UI type. Start
 * then finds buttons and background images inside that prefab, so it relies on Awake having run
 * first. Each button is wired to a handler here by method name, and most handlers load another
 * scene. Update cross-fades the background images using state shared with UpdateFading and
 * StartFading. OnEnable and OnDisable attach and detach the purchase, restore, license and alert
 * event handlers.
 */
using UnityEngine;
using System;
using SimpleJSON;

public class MainMenuController : UIController
{
		/// <summary>
		/// Awake appends these names to a Resources folder path. Android and the fallback case use
		/// the same prefab name.
		/// </summary>
		private  string  IPHONE_PREFAB="MAINMENU_480";
		private  string  RETINA_PREFAB="MAINMENU_960";
		private  string  IPAD_PREFAB="MAINMENU_1024";
		private  string  ANDROID_PREFAB="MAINMENU_827";
		private  string  OTHERS_PREFAB="MAINMENU_827";


		/// <summary>
		/// Length of one cross-fade in seconds. UpdateFading divides the remaining time by it to
		/// get alpha.
		/// </summary>
		public float fadeDuration = 1.0f;//the second fade duration
		/// <summary>
		/// Pause in seconds, passed to Invoke, between the end of one fade and the start of the
		/// next.
		/// </summary>
		public float fadeInterval = 1.0f;
		/// <summary>
		/// Count of background images. Start looks up children UI_BACKGROUND1 to
		/// UI_BACKGROUND{totalImage}, and it reads backgrounds[1], so at least two are needed.
		/// </summary>
		public int totalImage = 5;
	
		/// <summary>
		/// OnViewsOurGame sets this before showing the popup, and OnPopUpCallBack opens it only
		/// after the user confirms.
		/// </summary>
		private string openingURL;
	
		// variables for fading
		private UIButton[] backgrounds;
		private GameObject uiParentGO;
		/// <summary>
		/// True only while a fade is running. Update does nothing while it is false, and
		/// StartFading sets it.
		/// </summary>
		public bool doFading;//stop changing during the fading
		/// <summary>
		/// At any time one canvas fades out while the other fades in. The parity of counter decides
		/// which one does which.
		/// </summary>
		private UIButton  imageCanvus1;
		private UIButton  imageCanvus2;
		/// <summary>
		/// Update counts this down from fadeDuration.
		/// </summary>
		private float timeLeft;//animation time remained
		/// <summary>
		/// Number of completed fades. Even values fade canvas 1 out, odd values fade it in.
		/// </summary>
		private int counter;
		/// <summary>
		/// Index in backgrounds of the image most recently placed on a canvas. It wraps back to 0.
		/// </summary>
		private int lastImageIndex;
		private float alpha;
	
		/// <summary>
		/// Slot 1 holds either the practice or the upgrade button, depending on the version.
		/// </summary>
		private  UIButton[] btnList = new UIButton[8];

		public override void Awake ()
		{
				base.Awake ();
		
				// The Android prefab loads from a different Resources folder than the others.
				if (CONST.GAME_UI == UIType.UIIphone)
						uiParentGO = Instantiate (Resources.Load ("Prefabs/UI/" + IPHONE_PREFAB)) as GameObject;
				else if (CONST.GAME_UI == UIType.UIRetina)
						uiParentGO = Instantiate (Resources.Load ("Prefabs/UI/" + RETINA_PREFAB)) as GameObject;
				else if (CONST.GAME_UI == UIType.UIIpad)
						uiParentGO = Instantiate (Resources.Load ("Prefabs/UI/" + IPAD_PREFAB)) as GameObject;
				else if (CONST.GAME_UI == UIType.UIAndroid)
						uiParentGO = Instantiate (Resources.Load ("Prefabs/UINew/" + ANDROID_PREFAB)) as GameObject;
				else
						uiParentGO = Instantiate (Resources.Load ("Prefabs/UI/" + OTHERS_PREFAB)) as GameObject;
		
				// Only the x scale is stretched by the delta ratio.
				float deltaAspectRatio = GameUtil.GetDeltaRatio ();
				uiParentGO.transform.localScale = new Vector3 (deltaAspectRatio, 1f, 1f);
		
				// Allocated here but filled in Start.
				backgrounds = new UIButton[totalImage];
		}

		// Use this for initialization
		public override void Start ()
		{
				base.Start ();
		
				//set UI buttons
				GameObject btn = null;
				GameObject obj = GameUtil.FindChildByName (uiParentGO, "UI_BUTTONS");
		
				// The handler is referenced by a string, so renaming a handler method means
				// changing these strings too.
				btn = GameUtil.FindChildByName (obj, "UI_BUTTON_CAREER");
				btnList [0] = btn.GetComponent<UIButton> ();
				btnList [0].scriptWithMethodToInvoke = this;
				btnList [0].methodToInvoke = "OnDrift";
		
				// The full version hides Upgrade and puts Practice in slot 1, and other builds do
				// the reverse. restorationDoneEvent repeats this choice later.
				if (CONST.IS_FULL_VERSION == true) {
						btn = GameUtil.FindChildByName (obj, "UI_BUTTON_UPGRADE");
						btn.SendMessage ("Hide", true);
			
						btn = GameUtil.FindChildByName (obj, "UI_BUTTON_PRACTICE");
						btnList [1] = btn.GetComponent<UIButton> ();
						btnList [1].scriptWithMethodToInvoke = this;
						btnList [1].methodToInvoke = "OnPractice";
				} else {
						btn = GameUtil.FindChildByName (obj, "UI_BUTTON_PRACTICE");
						btn.SendMessage ("Hide", true);
				
						btn = GameUtil.FindChildByName (obj, "UI_BUTTON_UPGRADE");
						btnList [1] = btn.GetComponent<UIButton> ();
						btnList [1].scriptWithMethodToInvoke = this;
						btnList [1].methodToInvoke = "OnUpgrade";
				}
		
				btn = GameUtil.FindChildByName (obj, "UI_BUTTON_OPTIONS");
				btnList [2] = btn.GetComponent<UIButton> ();
				btnList [2].scriptWithMethodToInvoke = this;
				btnList [2].methodToInvoke = "OnOptions";
		
				btn = GameUtil.FindChildByName (obj, "UI_BUTTON_BONUS");
				btnList [3] = btn.GetComponent<UIButton> ();
				btnList [3].scriptWithMethodToInvoke = this;
				btnList [3].methodToInvoke = "OnBonus";
		
				btn = GameUtil.FindChildByName (obj, "UI_BUTTON_SHOP");
				btnList [4] = btn.GetComponent<UIButton> ();
				btnList [4].scriptWithMethodToInvoke = this;
				btnList [4].methodToInvoke = "OnShop";

				btn = GameUtil.FindChildByName (obj, "UI_BUTTON_VIEW_GAMES");
				btnList [5] = btn.GetComponent<UIButton> ();
				btnList [5].scriptWithMethodToInvoke = this;
				btnList [5].methodToInvoke = "OnViewsOurGame";
		
				btn = GameUtil.FindChildByName (obj, "UI_BUTTON_EXIT");
				btnList [6] = btn.GetComponent<UIButton> ();
				btnList [6].scriptWithMethodToInvoke = this;
				btnList [6].methodToInvoke = "QuitApp";

				btn = GameUtil.FindChildByName (obj, "UI_DOWNLOAD_DMC2");
				btnList [7] = btn.GetComponent<UIButton> ();
				btnList [7].scriptWithMethodToInvoke = this;
				btnList [7].methodToInvoke = "OnDownLoadDmc2";

		
				//backgrounds
				GameObject imgObj = null;
				string strPrefix = "UI_BACKGROUND";
				string fullName = null;
				int count = 1;
		
				obj = GameUtil.FindChildByName (uiParentGO, "BACKGROUNDS");

				//update walls
				for (int i = 0; i < backgrounds.Length; i++) {
						count = i + 1;
						fullName = strPrefix + count;
						imgObj = GameUtil.FindChildByName (obj, fullName);
						backgrounds [i] = imgObj.GetComponent<UIButton> ();
				}
			
		
				// Canvas 1 starts with image 0 and canvas 2 with image 1. The first fade (counter
				// 0) brings image 1 in.
				imageCanvus1 = backgrounds [0];
				imageCanvus2 = backgrounds [1];
				lastImageIndex = 1;
		
				Invoke ("StartFading", fadeInterval);
		
				UIMusicController.GetInstance ().PlayMusic ("intro_loop");

				Invoke ("HideLoadingScreen", 1f);
				// The run count is bumped only when it equals SHOW_POP_UP_AFTER, which moves it
				// past that value.
				if (CONST.APP_RUN_COUNT == CONST.SHOW_POP_UP_AFTER) {
						CONST.APP_RUN_COUNT++;
				}
		 
				if (CONST.ENABLE_LVL_CHECKING) {
						
						LicenseChecker.StartChecking();
						
				}
				UnlockManager.GetInstance ().InitializePlugin ();
				// Input stays locked for 1.5 s, which is longer than the 1 s delay before
				// HideLoadingScreen.
				UIManager.instance.LockInput ();
				UIManager.instance.Invoke ("UnlockInput", 1.5f);
				
				Input.multiTouchEnabled = true;
				// The free version hides the ad on the menu. The handlers below show the main ad
				// before leaving the scene.
				if (!CONST.IS_FULL_VERSION) {
                        RRAndroidAdController.Instance.HideAd();
                }
		}

		//Event Start

		public void OnDrift ()
		{
				if (!CONST.IS_FULL_VERSION) {
                        RRAndroidAdController.Instance.ShowMainAd();
                }
				PlaySoundById (UISound.SELECT_SOUND);
		
				// The drift type is stored before car selection loads. OnPractice stores
				// DRIFT_TYPE2 instead.
				PlayerPrefs.SetString (CONST.KEY_DRIFT_TYPE, CONST.DRIFT_TYPE1);
				StartCoroutine (LoadLevelByName (CONST.CAR_SELECTION));
		}
	
		public void OnPractice ()
		{
				if (!CONST.IS_FULL_VERSION) {
                        RRAndroidAdController.Instance.ShowMainAd();
                }
				PlaySoundById (UISound.SELECT_SOUND);
				PlayerPrefs.SetString (CONST.KEY_DRIFT_TYPE, CONST.DRIFT_TYPE2);
				StartCoroutine (LoadLevelByName (CONST.CAR_SELECTION));
		}
	
		public void OnOptions ()
		{
				if (!CONST.IS_FULL_VERSION) {
                        RRAndroidAdController.Instance.ShowMainAd();
                }
				PlaySoundById (UISound.SELECT_SOUND);
				StartCoroutine (LoadLevelByName (CONST.OPTIONS));
		}
	
		public void OnBonus ()
		{
				if (!CONST.IS_FULL_VERSION) {
                        RRAndroidAdController.Instance.ShowMainAd();
                }
				PlaySoundById (UISound.SELECT_SOUND);
				StartCoroutine (LoadLevelByName (CONST.BONUS));
		}
	
		public void OnLeaderBoard ()
		{
				if (!CONST.IS_FULL_VERSION) {
                        RRAndroidAdController.Instance.ShowMainAd();
                }
				PlaySoundById (UISound.SELECT_SOUND);
				StartCoroutine (LoadLevelByName (CONST.LEADER_BOARD));
		}
	
		public void OnShop ()
		{
				if (!CONST.IS_FULL_VERSION) {
                        RRAndroidAdController.Instance.ShowMainAd();
                }
				PlaySoundById (UISound.SELECT_SOUND);
				StartCoroutine (LoadLevelByName (CONST.DMC_SHOP));
		}
	
		public void OnUpgrade ()
		{
				if (!CONST.IS_FULL_VERSION) {
                        RRAndroidAdController.Instance.ShowMainAd();
                }
				PlaySoundById (UISound.SELECT_SOUND);
				StartCoroutine (LoadLevelByName (CONST.UPGRADE));
		}
	
		private void OnViewsOurGame ()
		{
				PlaySoundById (UISound.SELECT_SOUND);
				// Only Amazon gets the Amazon URL. Every other market gets the Google one, while
				// OnDownLoadDmc2 checks for GooglePlay instead.
				if (CONST.TARGET_MARKET == CONST.AndroidMarket.Amazon) {
						openingURL = CONST.RR_PANEL_URL_AMAZON;
				}
				else
				{
						openingURL = CONST.RR_PANEL_URL_GOOGLE;
				}
				// The popup calls OnPopUpCallBack by name on this gameObject.
				PopUpManager.GetInstance ().ShowYesNoPopUp (PopUpBodyText.ExitApp, gameObject, "OnPopUpCallBack", PopUpTitleId.PopUp_Title_Exit);
		}

		private void OnDownLoadDmc2 ()
		{
				PlaySoundById (UISound.SELECT_SOUND);
				// Any market other than GooglePlay opens the Amazon URL.
				if (CONST.TARGET_MARKET == CONST.AndroidMarket.GooglePlay) {
						Application.OpenURL (CONST.DMC2_GOOGLE_URL);
				} else {
						Application.OpenURL (CONST.DMC2_AMAZON_URL);
				}

		}
		private void QuitApp ()
		{
				PlaySoundById (UISound.SELECT_SOUND);
		
				// The user's answer arrives later through alertButtonClickedEvent, which is
				// subscribed in OnEnable.
				EtceteraAndroid.showAlert ("\t\t\t\t\t\t\t\tEXIT GAME",
		                           "\t\t\t\t\t\t\tAre you sure?", "Yes", "No");
		}
		//Event Ends
	
		//code for background animation
		void Update ()
		{
				if (doFading) {
						timeLeft -= Time.deltaTime;
			
						if (timeLeft >= 0) {
								//doing the fading
								if (counter % 2 == 0) {
										UpdateFading (imageCanvus1, FadeMode.FadeOut);
										UpdateFading (imageCanvus2, FadeMode.FadeIn);//appear slowly
								} else {
										UpdateFading (imageCanvus1, FadeMode.FadeIn);
										UpdateFading (imageCanvus2, FadeMode.FadeOut);
								}
								
						} else {
								//stop once
								counter++;
								// When time runs out, the canvas that just faded out is given the
								// next image. Example: after the first fade counter is 1 and
								// lastImageIndex is 2, so canvas 1 gets image 2 and fades in next.
								// With 5 images, index 4 wraps to 0.
								doFading = false;
				
								lastImageIndex++;
								lastImageIndex = (lastImageIndex >= totalImage) ? 0 : lastImageIndex;
				
								if (counter % 2 == 0) {
										imageCanvus2 = backgrounds [lastImageIndex];
								} else {
										imageCanvus1 = backgrounds [lastImageIndex];
								}
								
								// The next fade starts after fadeInterval. Until then doFading
								// stays false and Update does nothing.
								Invoke ("StartFading", fadeInterval);
						}
				}
		}

		/// <summary>
		/// Alpha is the remaining fraction of the fade, clamped to 0..1. Fade-out uses it as is and
		/// fade-in uses 1 minus it, so the two canvases' alphas add up to 1. The colour stays
		/// white, so only transparency changes.
		/// </summary>
		void UpdateFading (UIButton canvus, FadeMode fadeDir)
		{
				if (fadeDir == FadeMode.FadeOut) {
						alpha = timeLeft / fadeDuration;
						alpha = Mathf.Clamp01 (alpha);
						canvus.SetColor (new Color (1.0f, 1.0f, 1.0f, alpha)); 
				} else {
						//suppose fade-in
						alpha = timeLeft / fadeDuration;
						alpha = Mathf.Clamp01 (alpha);
						canvus.SetColor (new Color (1.0f, 1.0f, 1.0f, 1 - alpha));
				}
		}

		/// <summary>
		/// Both Start and Update call this by name through Invoke. It restarts the countdown.
		/// </summary>
		void StartFading ()
		{
				doFading = true;
				timeLeft = fadeDuration;
		}
	
		void OnPopUpCallBack (PopUpResponse pType)
		{
				print (pType.ToString ());
				// Only Ok_Yes opens the stored URL. Any other response just prints the response.
				if (pType == PopUpResponse.Ok_Yes) {
						Application.OpenURL (openingURL);
				}
		}
		
		
		//Called once restoration done
		void restorationDoneEvent ()
		{
				//Find the PRACTICE-UPGRADE button and initialize. 
				GameObject btn = null;
				// Repeats Start's Practice/Upgrade choice after a restore or purchase, and also
				// un-hides the shown button. DontRequireReceiver avoids an error when nothing
				// handles Hide.
				GameObject obj = GameUtil.FindChildByName (uiParentGO, "UI_BUTTONS");
		
				if (CONST.IS_FULL_VERSION == true) {
						//hide UPGRADE button
						btn = GameUtil.FindChildByName (obj, "UI_BUTTON_UPGRADE");
						btn.SendMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
			
						//Show PRACTICE button
						btn = GameUtil.FindChildByName (obj, "UI_BUTTON_PRACTICE");
						btn.SendMessage ("Hide", false, SendMessageOptions.DontRequireReceiver);
				
						btnList [1] = btn.GetComponent<UIButton> ();
						btnList [1].scriptWithMethodToInvoke = this;
						btnList [1].methodToInvoke = "OnPractice";
				} else {
						//Hide PRACTICE button
						btn = GameUtil.FindChildByName (obj, "UI_BUTTON_PRACTICE");
						btn.SendMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
			
						//Show UPGRADE Button
						btn = GameUtil.FindChildByName (obj, "UI_BUTTON_UPGRADE");
						btn.SendMessage ("Hide", false, SendMessageOptions.DontRequireReceiver);
				
						btnList [1] = btn.GetComponent<UIButton> ();
						btnList [1].scriptWithMethodToInvoke = this;
						btnList [1].methodToInvoke = "OnUpgrade";
				}
		}
		//subscibe actions
		void OnEnable ()
		{
				// These events are static, so the handlers are removed in OnDisable to stop them
				// reaching this object once it is disabled.
				UnlockManager.bundleUnlockedEvent += BundlePurchased;
				UnlockManager.restorationDone += restorationDoneEvent;
				CheckLVL.licenseCheckedSuccessfulEvent += licenseCheckedSuccessfully;
				EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
		
		}

		void BundlePurchased (string budndleId)
		{
				// Only BUNDLE3 refreshes the buttons. Other bundle ids are ignored.
				if (budndleId == CONST.BUNDLE3) {
						restorationDoneEvent ();
				}
		}
		//un-subscribe actions
		void OnDisable ()
		{
				UnlockManager.bundleUnlockedEvent -= BundlePurchased;
				UnlockManager.restorationDone -= restorationDoneEvent;
				CheckLVL.licenseCheckedSuccessfulEvent -= licenseCheckedSuccessfully;
				EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
		
		}
	
		private void licenseCheckedSuccessfully (string result)
		{
				Debug.Log ("restoreTransactions");
		}

		void alertButtonClickedEvent (string positiveButton)
		{
				Debug.Log ("alertButtonClickedEvent: " + positiveButton);
				// The comparison ignores case and matches the "Yes" label set in QuitApp. A match
				// ends the current process immediately.
				if (positiveButton.ToLower () == "yes")
						System.Diagnostics.Process.GetCurrentProcess ().Kill ();
		}	
}
