/*
 * Keeps the game's unlock state for cars, tracks and purchased bundles in PlayerPrefs and links it
 * to the Google Play or Amazon store plugins. Awake keeps one persistent instance and subscribes
 * to whichever store's events CONST.TARGET_MARKET selects. Start seeds the default career on the
 * first launch. InitializePlugin must then be called to start the store connection. Purchase and
 * restore callbacks pass a product id to UnlockBundle, which writes flags through UnlockItem and
 * UnHideAll, raises bundleUnlockedEvent and may show a popup; other code reads those flags back
 * through IsLocked and IsHidden.
 */
using Prime31;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlock flags use the key itemKey name plus difficulty digit, with 1 meaning unlocked; visibility
/// flags use the key name plus "_hide", with 1 meaning shown.
/// </summary>
public class UnlockManager : MonoBehaviour
{
	/// <summary>
	/// Raised after either store reports its owned purchases, whether or not any bundle was
	/// restored.
	/// </summary>
	public static event Action restorationDone;
	
	/// <summary>
	/// Raised only when the Google inventory query fails; no Amazon callback here raises it.
	/// </summary>
	public static event Action restorationFailed;
	/// <summary>
	/// Raised by UnlockBundle with the product id for every id it receives, including ids that
	/// match no bundle.
	/// </summary>
	public static event Action<string> bundleUnlockedEvent;
	
	/// <summary>
	/// The first UnlockManager to run Awake; GetInstance returns it, or null before any Awake has
	/// run.
	/// </summary>
	private static UnlockManager instance;
	
	/// <summary>
	/// Guards InitializePlugin so the store init and ad controller setup happen once for this
	/// instance.
	/// </summary>
	private bool hasInitialized;
	
	/// <summary>
	/// Set only when the third bundle is unlocked and never reset in this class.
	/// </summary>
	public bool IsPurchaseDone;

	#region ad popup lock
	/// <summary>
	/// Static so other code can set it before a purchase; UnlockBundle shows its popup only while
	/// it is true, and RestoreIAB clears it so restored bundles unlock silently.
	/// </summary>
	public static bool ActivePopup = false;
	#endregion
	
	
	/// <summary>
	/// A later copy destroys its own GameObject, so only the first instance survives scene loads
	/// through DontDestroyOnLoad.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
		
		// Any market other than GooglePlay takes the Amazon branch, so exactly one set of store
		// handlers is attached.
		if (CONST.TARGET_MARKET == CONST.AndroidMarket.GooglePlay)
		{
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		}
		else
		{
			AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
			AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
		}
	}
	
	/// <summary>
	/// Returns the static instance without creating one, so callers running before any Awake
	/// receive null.
	/// </summary>
	public static UnlockManager GetInstance()
	{
		return instance;
	}
	
	/// <summary>
	/// Runs after Awake; every launch resets the music library flag, and the fresh-career defaults
	/// are written only while the install flag is 0.
	/// </summary>
	private void Start()
	{ 
		PlayerPrefs.SetInt(CONST.KEY_MUSIC_LIBRARY_USE, 0);
		int appinstall = PlayerPrefs.GetInt(CONST.KEY_APP_INSTALL,0);
		
		// A missing install key reads as 0, so a first launch seeds the defaults;
		// SyncForFreshCareer then sets the flag to 1.
		if(appinstall == 0)
		{
			SyncForFreshCareer();
		}
		// On a first launch with the cheat on, UnlockAll runs twice, once inside
		// SyncForFreshCareer and once here; the flags it writes come out the same either way.
		if(CONST.CHEAT_VALUE == 1)
		{
			UnlockAll();
		}
	}
	
	/// <summary>
	/// Starts the store connection and, outside the full version, the ad controller; later calls do
	/// nothing once hasInitialized is set.
	/// </summary>
	public void InitializePlugin()
	{
		if (!hasInitialized)
		{
			switch (CONST.TARGET_MARKET)
			{
			case CONST.AndroidMarket.GooglePlay:
				// On Google, a successful init raises billingSupportedEvent, which queries the
				// inventory and so restores owned bundles automatically.
				GoogleIAB.init(CONST.PUBLIC_KEY);
				break;
			case CONST.AndroidMarket.Amazon:
				// On Amazon only item data for the three bundles is requested here; its result is
				// logged and unlocks nothing.
				AmazonIAP.initiateItemDataRequest(new string[] { CONST.BUNDLE1, CONST.BUNDLE2, CONST.BUNDLE3 });
				break;
			}
			
			#region ad
			// The ad controller is created only for the lite version; the third bundle later hides
			// its ad through RRAndroidAdController.Instance.
			if(!CONST.IS_FULL_VERSION)
			{
				GameObject go = new GameObject("RRAndroidAdController");
				// The component is added by its type name as a string, so renaming the class would
				// stop this from finding it.
				RRAndroidAdController adController = (RRAndroidAdController)go.AddComponent("RRAndroidAdController");
				adController.Initialize();
			}
			#endregion
			
			hasInitialized = true;
		}
	}
	
	/// <summary>
	/// Unlocks all nineteen car and track keys at difficulties 0, 1 and 2. Each call goes through
	/// UnlockItem, so the "wifi" check applies to every one of them.
	/// </summary>
	void UnlockAll()
	{
		UnlockItem(UnlockKey.Unlock_Car2,0);
		UnlockItem(UnlockKey.Unlock_Car3,0);
		UnlockItem(UnlockKey.Unlock_Car4,0);
		UnlockItem(UnlockKey.Unlock_Car5,0);
		UnlockItem(UnlockKey.Unlock_Car6,0);
		UnlockItem(UnlockKey.Unlock_Car7,0);
		UnlockItem(UnlockKey.Unlock_Car8,0);
		UnlockItem(UnlockKey.Unlock_Car9,0);
		UnlockItem(UnlockKey.Unlock_Car10,0);
		UnlockItem(UnlockKey.Unlock_Car11,0);
		UnlockItem(UnlockKey.Unlock_Track2,0);
		UnlockItem(UnlockKey.Unlock_Track3,0);
		UnlockItem(UnlockKey.Unlock_Track4,0);
		UnlockItem(UnlockKey.Unlock_Track5,0);
		UnlockItem(UnlockKey.Unlock_Track6,0);
		UnlockItem(UnlockKey.Unlock_Track7,0);
		UnlockItem(UnlockKey.Unlock_Track8,0);
		UnlockItem(UnlockKey.Unlock_Car1,0);
		UnlockItem(UnlockKey.Unlock_Track1,0);
		
		UnlockItem(UnlockKey.Unlock_Car2,1);
		UnlockItem(UnlockKey.Unlock_Car3,1);
		UnlockItem(UnlockKey.Unlock_Car4,1);
		UnlockItem(UnlockKey.Unlock_Car5,1);
		UnlockItem(UnlockKey.Unlock_Car6,1);
		UnlockItem(UnlockKey.Unlock_Car7,1);
		UnlockItem(UnlockKey.Unlock_Car8,1);
		UnlockItem(UnlockKey.Unlock_Car9,1);
		UnlockItem(UnlockKey.Unlock_Car10,1);
		UnlockItem(UnlockKey.Unlock_Car11,1);
		UnlockItem(UnlockKey.Unlock_Track2,1);
		UnlockItem(UnlockKey.Unlock_Track3,1);
		UnlockItem(UnlockKey.Unlock_Track4,1);
		UnlockItem(UnlockKey.Unlock_Track5,1);
		UnlockItem(UnlockKey.Unlock_Track6,1);
		UnlockItem(UnlockKey.Unlock_Track7,1);
		UnlockItem(UnlockKey.Unlock_Track8,1);
		UnlockItem(UnlockKey.Unlock_Car1,1);
		UnlockItem(UnlockKey.Unlock_Track1,1);
		
		UnlockItem(UnlockKey.Unlock_Car2,2);
		UnlockItem(UnlockKey.Unlock_Car3,2);
		UnlockItem(UnlockKey.Unlock_Car4,2);
		UnlockItem(UnlockKey.Unlock_Car5,2);
		UnlockItem(UnlockKey.Unlock_Car6,2);
		UnlockItem(UnlockKey.Unlock_Car7,2);
		UnlockItem(UnlockKey.Unlock_Car8,2);
		UnlockItem(UnlockKey.Unlock_Car9,2);
		UnlockItem(UnlockKey.Unlock_Car10,2);
		UnlockItem(UnlockKey.Unlock_Car11,2);
		UnlockItem(UnlockKey.Unlock_Track2,2);
		UnlockItem(UnlockKey.Unlock_Track3,2);
		UnlockItem(UnlockKey.Unlock_Track4,2);
		UnlockItem(UnlockKey.Unlock_Track5,2);
		UnlockItem(UnlockKey.Unlock_Track6,2);
		UnlockItem(UnlockKey.Unlock_Track7,2);
		UnlockItem(UnlockKey.Unlock_Track8,2);
		UnlockItem(UnlockKey.Unlock_Car1,2);
		UnlockItem(UnlockKey.Unlock_Track1,2);
		
		// These keys add only "_1" to the track constant, unlike the "0_1", "1_1" and "2_1" keys
		// that SyncForFreshCareer clears.
		PlayerPrefs.SetInt (CONST.TRACK1+"_1" , 1);
		PlayerPrefs.SetInt (CONST.TRACK2+"_1" , 1);
		PlayerPrefs.SetInt (CONST.TRACK3+"_1" , 1);
		PlayerPrefs.SetInt (CONST.TRACK4+"_1" , 1);
		PlayerPrefs.SetInt (CONST.TRACK5+"_1" , 1);
		PlayerPrefs.SetInt (CONST.TRACK6+"_1" , 1);
		PlayerPrefs.SetInt (CONST.TRACK7+"_1" , 1);
		PlayerPrefs.SetInt (CONST.TRACK8+"_1" , 1);
		// Writing 0 to the install flag makes the next Start treat the launch as a first install
		// and run SyncForFreshCareer again.
		PlayerPrefs.SetInt (CONST.KEY_APP_INSTALL,0);
	}
	
	//-------------------------------------------------//
	//  when the Game install, need to sync all the    //
	//       requetsed value for fresh career          //
	//-------------------------------------------------//
	void SyncForFreshCareer()
	{
		//---------------------------key install---------------//
		PlayerPrefs.SetInt (CONST.KEY_APP_INSTALL,1);
		
		//-------------------------------------------// 
		//          camera difficul
		//-------------------------------------------//
		PlayerPrefs.SetInt (CONST.KEY_CAMERA_LEVEL , 1);
		// The default settings below are the values a new career starts with; the volume and
		// sensitivity values are floats.
		PlayerPrefs.SetInt (CONST.KEY_DIFFICULTY_LEVEL , 1);
		PlayerPrefs.SetInt (CONST.KEY_MUSIC_LIBRARY_USE , 0); 
		PlayerPrefs.SetInt (CONST.KEY_LEADER_BOARD_TYPE,0);
		PlayerPrefs.SetInt(CONST.KEY_GAS_SOURCE,1);
		PlayerPrefs.SetInt(CONST.KEY_CROWD_SOUND_STATE , 1);
		PlayerPrefs.SetInt(CONST.KEY_CAMERA_STABILIZER_STATE , 1);
		
		PlayerPrefs.SetFloat(CONST.KEY_SFX_VOLUME_LEVEL,5);
		PlayerPrefs.SetFloat(CONST.KEY_MUSIC_VOLUME_LEVEL,5);
		PlayerPrefs.SetFloat(CONST.KEY_STEERING_SENSITIVITY,5); 
		PlayerPrefs.SetString(CONST.KEY_TRACK_NAME, CONST.DEFAULT_TRACK);
		
		PlayerPrefs.SetInt (CONST.KEY_SHOW_TUTORIAL , 1);
		PlayerPrefs.SetFloat (CONST.KEY_CAREER_TOTAL , 0.0f);
		PlayerPrefs.SetInt (CONST.KEY_LAST_SELECTED_CAR , 0);
		
		PlayerPrefs.SetInt (CONST.KEY_LAST_SELECTED_COLOR+"0" , 0);
		PlayerPrefs.SetInt (CONST.KEY_LAST_SELECTED_COLOR+"1" , 0);
		PlayerPrefs.SetInt (CONST.KEY_LAST_SELECTED_COLOR+"2" , 0);
		PlayerPrefs.SetInt (CONST.KEY_LAST_SELECTED_COLOR+"3" , 0);
		PlayerPrefs.SetInt (CONST.KEY_LAST_SELECTED_COLOR+"4" , 0);
		PlayerPrefs.SetInt (CONST.KEY_LAST_SELECTED_COLOR+"5" , 0);
		
		//-------------------------------------------//
		//          object timee for diffiult 0
		//-------------------------------------------//
		PlayerPrefs.SetInt (CONST.TRACK1+"0_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK2+"0_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK3+"0_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK4+"0_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK5+"0_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK6+"0_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK7+"0_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK8+"0_1" , 0);
		
		//-------------------------------------------//
		//          object timee for diffiult 1
		//-------------------------------------------//
		PlayerPrefs.SetInt (CONST.TRACK1+"1_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK2+"1_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK3+"1_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK4+"1_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK5+"1_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK6+"1_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK7+"1_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK8+"1_1" , 0);
		
		//-------------------------------------------//
		//          object timee for diffiult 2
		//-------------------------------------------//
		PlayerPrefs.SetInt (CONST.TRACK1+"2_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK2+"2_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK3+"2_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK4+"2_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK5+"2_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK6+"2_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK7+"2_1" , 0);
		PlayerPrefs.SetInt (CONST.TRACK8+"2_1" , 0);
		
		// Clears the unlocked-track counter and last selected track so a new career starts from
		// the first entry.
		PlayerPrefs.SetInt (CONST.KEY_UNLOCKED_TRACK ,0);
		
		PlayerPrefs.SetInt (CONST.KEY_LAST_SELECTED_TRACK, 0);
		
		//----------------difricult level 0 -----------------//
		LockItem(UnlockKey.Unlock_Car2,0);
		LockItem(UnlockKey.Unlock_Car3,0);
		LockItem(UnlockKey.Unlock_Car4,0);
		LockItem(UnlockKey.Unlock_Car5,0);
		LockItem(UnlockKey.Unlock_Car6,0);
		LockItem(UnlockKey.Unlock_Car7,0);
		LockItem(UnlockKey.Unlock_Car8,0);
		LockItem(UnlockKey.Unlock_Car9,0);
		LockItem(UnlockKey.Unlock_Car10,0);
		LockItem(UnlockKey.Unlock_Car11,0);
		LockItem(UnlockKey.Unlock_Track2,0);
		LockItem(UnlockKey.Unlock_Track3,0);
		LockItem(UnlockKey.Unlock_Track4,0);
		LockItem(UnlockKey.Unlock_Track5,0);
		LockItem(UnlockKey.Unlock_Track6,0);
		LockItem(UnlockKey.Unlock_Track7,0);
		LockItem(UnlockKey.Unlock_Track8,0);
		// At each difficulty Car1 and Track1 are the only keys left unlocked; every other car and
		// track is locked.
		UnlockItem(UnlockKey.Unlock_Car1,0);
		UnlockItem(UnlockKey.Unlock_Track1,0); 
		
		//----------------difricult level 1 -----------------//
		LockItem(UnlockKey.Unlock_Car2,1);
		LockItem(UnlockKey.Unlock_Car3,1);
		LockItem(UnlockKey.Unlock_Car4,1);
		LockItem(UnlockKey.Unlock_Car5,1);
		LockItem(UnlockKey.Unlock_Car6,1);
		LockItem(UnlockKey.Unlock_Car7,1);
		LockItem(UnlockKey.Unlock_Car8,1);
		LockItem(UnlockKey.Unlock_Car9,1);
		LockItem(UnlockKey.Unlock_Car10,1);
		LockItem(UnlockKey.Unlock_Car11,1);
		LockItem(UnlockKey.Unlock_Track2,1);
		LockItem(UnlockKey.Unlock_Track3,1);
		LockItem(UnlockKey.Unlock_Track4,1);
		LockItem(UnlockKey.Unlock_Track5,1);
		LockItem(UnlockKey.Unlock_Track6,1);
		LockItem(UnlockKey.Unlock_Track7,1);
		LockItem(UnlockKey.Unlock_Track8,1);
		UnlockItem(UnlockKey.Unlock_Car1,1);
		UnlockItem(UnlockKey.Unlock_Track1,1); 
		
		//----------------difricult level 2 -----------------//
		LockItem(UnlockKey.Unlock_Car2,2);
		LockItem(UnlockKey.Unlock_Car3,2);
		LockItem(UnlockKey.Unlock_Car4,2);
		LockItem(UnlockKey.Unlock_Car5,2);
		LockItem(UnlockKey.Unlock_Car6,2);
		LockItem(UnlockKey.Unlock_Car7,2);
		LockItem(UnlockKey.Unlock_Car8,2);
		LockItem(UnlockKey.Unlock_Car9,2);
		LockItem(UnlockKey.Unlock_Car10,2);
		LockItem(UnlockKey.Unlock_Car11,2);
		LockItem(UnlockKey.Unlock_Track2,2);
		LockItem(UnlockKey.Unlock_Track3,2);
		LockItem(UnlockKey.Unlock_Track4,2);
		LockItem(UnlockKey.Unlock_Track5,2);
		LockItem(UnlockKey.Unlock_Track6,2);
		LockItem(UnlockKey.Unlock_Track7,2);
		LockItem(UnlockKey.Unlock_Track8,2);
		UnlockItem(UnlockKey.Unlock_Car1,2);
		UnlockItem(UnlockKey.Unlock_Track1,2); 
		
		// The cheat runs after the locks above, so its unlocks replace them.
		if (CONST.CHEAT_VALUE == 1) {
			UnlockAll();	
		}
		
		// Visibility depends on the build: the full version shows everything, while the lite
		// version hides a fixed set of cars and tracks.
		if (CONST.IS_FULL_VERSION) 
		{
			UnHideAll();
		} 
		else 
		{
			UnHideLite();
		}
	}
	
	/// <summary>
	/// Writes the unlock flag. For example, Unlock_Car8 at difficulty 2 becomes the key
	/// "Unlock_Car82" set to 1.
	/// </summary>
	public void UnlockItem(UnlockKey itemKey, int diffLevel)
	{
		// While the "wifi" pref is 1, no item is unlocked; instead the unlocked-track counter is
		// reset to 0.
		if(PlayerPrefs.GetInt("wifi",0) == 1)
		{
			PlayerPrefs.SetInt (CONST.KEY_UNLOCKED_TRACK , 0);
			return;
		}
		PlayerPrefs.SetInt(itemKey.ToString() + diffLevel.ToString(), 1);
	}
	
	/// <summary>
	/// Writes 1 to the visibility flag; IsHidden treats only a missing key or 0 as hidden.
	/// </summary>
	public void UnHideItem(UnlockKey itemKey)
	{
		PlayerPrefs.SetInt(itemKey.ToString() + "_hide", 1);
	}
	
	public void HideItem(UnlockKey itemKey)
	{
		PlayerPrefs.SetInt(itemKey.ToString() + "_hide", 0);
	}
	
	/// <summary>
	/// Maps a store product id to the items it grants. The ids are compared one by one, so an
	/// unknown id unlocks nothing but still raises the event and may show the popup.
	/// </summary>
	public void UnlockBundle(string productIdentifier)
	{
		// The first bundle unlocks two cars and one track at all three difficulties and records
		// that it is owned.
		if (productIdentifier == CONST.BUNDLE1)
		{			
			
			UnlockItem(UnlockKey.Unlock_Car8,0);
			UnlockItem(UnlockKey.Unlock_Car8,1);
			UnlockItem(UnlockKey.Unlock_Car8,2);
			
			UnlockItem(UnlockKey.Unlock_Car9,0);
			UnlockItem(UnlockKey.Unlock_Car9,1);
			UnlockItem(UnlockKey.Unlock_Car9,2);
			
			UnlockItem(UnlockKey.Unlock_Track6,0);
			UnlockItem(UnlockKey.Unlock_Track6,1);
			UnlockItem(UnlockKey.Unlock_Track6,2);
			
			PlayerPrefs.SetInt(CONST.KEY_BUNDEL_I, 1);
		}
		
		if (productIdentifier == CONST.BUNDLE2)
		{			
			UnlockItem(UnlockKey.Unlock_Car10,0);
			UnlockItem(UnlockKey.Unlock_Car10,1);
			UnlockItem(UnlockKey.Unlock_Car10,2);
			
			UnlockItem(UnlockKey.Unlock_Car11,0);
			UnlockItem(UnlockKey.Unlock_Car11,1);
			UnlockItem(UnlockKey.Unlock_Car11,2);
			
			UnlockItem(UnlockKey.Unlock_Track7,0);
			UnlockItem(UnlockKey.Unlock_Track7,1);
			UnlockItem(UnlockKey.Unlock_Track7,2);
			
			UnlockItem(UnlockKey.Unlock_Track8,0);
			UnlockItem(UnlockKey.Unlock_Track8,1);
			UnlockItem(UnlockKey.Unlock_Track8,2); 
			
			PlayerPrefs.SetInt(CONST.KEY_BUNDEL_II, 1); 
		}

		// The third bundle unlocks no single items; it marks the full version, shows every hidden
		// item and hides the ad.
		if (productIdentifier == CONST.BUNDLE3)
		{
			CONST.MarkFullVersion();
			UnHideAll();
			
			#region ad hide
			RRAndroidAdController.Instance.HideAd();
			#endregion
			
			IsPurchaseDone = true;
		}
		
		// Subscribers hear about every id passed here, including ids from restores, because the
		// popup check below is separate.
		if (bundleUnlockedEvent != null)
		{
			bundleUnlockedEvent(productIdentifier);
		}
		
		// Restores clear ActivePopup in RestoreIAB first, so unlocks made while restoring show no
		// popup.
		if (UnlockManager.ActivePopup)
		{
			ShowBundlePopup(productIdentifier);
		}
	}
	
	/// <summary>
	/// Picks the popup text for the product id. Any id other than the first two bundles takes the
	/// upgrade path, which shows no popup while the UPGRADE scene is loaded.
	/// </summary>
	private void ShowBundlePopup(string budndleId)
	{ 
		bool showPopup = true;
		
		string message = string.Empty;		
		
		if (budndleId == CONST.BUNDLE1)
		{
			message = PopUpBodyText.InAppBundleEndurance;
		}
		
		else if (budndleId == CONST.BUNDLE2)
		{
			message = PopUpBodyText.InAppBundleUnlimited;
		}
		
		else
		{
			string current_scene = Application.loadedLevelName;		
			if(current_scene!=CONST.UPGRADE)
			{
				message = PopUpBodyText.InAppUpgrade;
			}
			else
			{
				Debug.Log( "Skipping Unlock popup!");
				showPopup=false;
			}
		}
		
		if(showPopup)
		{
			// The popup is told this GameObject and the method name "OnPopUpClose", so renaming
			// that method would break the close callback.
			PopUpManager.GetInstance().ShowInfoPopUp(message,this.gameObject,"OnPopUpClose",PopUpTitleId.PopUp_Title_Tip);
		}
	
	}
	
	/// <summary>
	/// Called by the popup system by name when the popup closes; it only plays the select sound.
	/// </summary>
	void OnPopUpClose(PopUpResponse pType)
	{
		UISoundController.GetInstance().PlaySoundById(UISound.SELECT_SOUND);
	}
	
	/// <summary>
	/// Uses the same key format as UnlockItem but writes 0, and skips the "wifi" check.
	/// </summary>
	public void LockItem(UnlockKey itemKey, int diffLevel)
	{
		PlayerPrefs.SetInt(itemKey.ToString() + diffLevel.ToString(), 0);
	}
	
	/// <summary>
	/// A key that was never written reads as 0, so any item without a stored flag counts as locked.
	/// </summary>
	public bool IsLocked(UnlockKey itemKey, int diffLevel)
	{
		int searchResult = PlayerPrefs.GetInt(itemKey.ToString() + diffLevel.ToString(), 0);
		return (searchResult == 0);
	}
	
	/// <summary>
	/// Returns true when the "_hide" key is missing or 0, so items count as hidden until UnHideItem
	/// runs for them.
	/// </summary>
	public bool IsHidden(UnlockKey itemKey)
	{	
		int hide = PlayerPrefs.GetInt(itemKey.ToString() + "_hide", 0);
		return (hide == 0);
	}

	/// <summary>
	/// Shows all eleven cars and eight tracks. The fresh career and the third bundle both use it.
	/// </summary>
	public void UnHideAll()
	{		
		UnHideItem(UnlockKey.Unlock_Car1);
		UnHideItem(UnlockKey.Unlock_Car2);
		UnHideItem(UnlockKey.Unlock_Car3);
		UnHideItem(UnlockKey.Unlock_Car4);
		UnHideItem(UnlockKey.Unlock_Car5);
		UnHideItem(UnlockKey.Unlock_Car6);
		UnHideItem(UnlockKey.Unlock_Car7);
		UnHideItem(UnlockKey.Unlock_Car8);
		UnHideItem(UnlockKey.Unlock_Car9);
		UnHideItem(UnlockKey.Unlock_Car10);
		UnHideItem(UnlockKey.Unlock_Car11);
		UnHideItem(UnlockKey.Unlock_Track1);
		UnHideItem(UnlockKey.Unlock_Track2);
		UnHideItem(UnlockKey.Unlock_Track3);
		UnHideItem(UnlockKey.Unlock_Track4);
		UnHideItem(UnlockKey.Unlock_Track5);
		UnHideItem(UnlockKey.Unlock_Track6);
		UnHideItem(UnlockKey.Unlock_Track7);
		UnHideItem(UnlockKey.Unlock_Track8);
	}
	
	/// <summary>
	/// The lite version hides Car4 to Car7 and Track3 to Track5 and shows the rest, including the
	/// cars and tracks granted by the first two bundles.
	/// </summary>
	void UnHideLite()
	{		
		UnHideItem(UnlockKey.Unlock_Car1);
		UnHideItem(UnlockKey.Unlock_Car2);
		UnHideItem(UnlockKey.Unlock_Car3);
		HideItem(UnlockKey.Unlock_Car4);
		HideItem(UnlockKey.Unlock_Car5);
		HideItem(UnlockKey.Unlock_Car6);
		HideItem(UnlockKey.Unlock_Car7);
		UnHideItem(UnlockKey.Unlock_Car8);
		UnHideItem(UnlockKey.Unlock_Car9);
		UnHideItem(UnlockKey.Unlock_Car10);
		UnHideItem(UnlockKey.Unlock_Car11);
			
		UnHideItem(UnlockKey.Unlock_Track1);
		UnHideItem(UnlockKey.Unlock_Track2);
		HideItem(UnlockKey.Unlock_Track3);
		HideItem(UnlockKey.Unlock_Track4);
		HideItem(UnlockKey.Unlock_Track5);
		UnHideItem(UnlockKey.Unlock_Track6);
		UnHideItem(UnlockKey.Unlock_Track7);
		UnHideItem(UnlockKey.Unlock_Track8);
	}
	
	/// <summary>
	/// Matches the string against each enum name in turn. For example, "Unlock_Track3" returns
	/// Unlock_Track3, and any string that matches no name, including a different letter case,
	/// returns Unlock_None.
	/// </summary>
	public UnlockKey NameToKey(string str)
	{
		if(str == UnlockKey.Unlock_Car1.ToString())
			return UnlockKey.Unlock_Car1;
		if(str == UnlockKey.Unlock_Car2.ToString())
				return UnlockKey.Unlock_Car2;
		if(str == UnlockKey.Unlock_Car3.ToString())
				return UnlockKey.Unlock_Car3;
		if(str == UnlockKey.Unlock_Car4.ToString())
				return UnlockKey.Unlock_Car4;
		if(str == UnlockKey.Unlock_Car5.ToString())
				return UnlockKey.Unlock_Car5;
		if(str == UnlockKey.Unlock_Car6.ToString())
				return UnlockKey.Unlock_Car6;
		if(str == UnlockKey.Unlock_Car7.ToString())
				return UnlockKey.Unlock_Car7;
		if(str == UnlockKey.Unlock_Car8.ToString())
				return UnlockKey.Unlock_Car8;
			if(str == UnlockKey.Unlock_Car9.ToString())
				return UnlockKey.Unlock_Car9;
		if(str == UnlockKey.Unlock_Car10.ToString())
				return UnlockKey.Unlock_Car10;
		if(str == UnlockKey.Unlock_Car11.ToString())
				return UnlockKey.Unlock_Car11;
		if(str == UnlockKey.Unlock_Track1.ToString())
			return UnlockKey.Unlock_Track1;
		if(str == UnlockKey.Unlock_Track2.ToString())
				return UnlockKey.Unlock_Track2;
		if(str == UnlockKey.Unlock_Track3.ToString())
				return UnlockKey.Unlock_Track3;
		if(str == UnlockKey.Unlock_Track4.ToString())
				return UnlockKey.Unlock_Track4;
		if(str == UnlockKey.Unlock_Track5.ToString())
				return UnlockKey.Unlock_Track5;
		if(str == UnlockKey.Unlock_Track6.ToString())
				return UnlockKey.Unlock_Track6;
		if(str == UnlockKey.Unlock_Track7.ToString())
				return UnlockKey.Unlock_Track7;
		if(str == UnlockKey.Unlock_Track8.ToString())
				return UnlockKey.Unlock_Track8;
		else
			return UnlockKey.Unlock_None;
	}
	
	/// <summary>
	/// Repeats the store start from InitializePlugin without the hasInitialized guard or the ad
	/// setup.
	/// </summary>
	public void ReInitializeIAP()
	{
		switch (CONST.TARGET_MARKET)
		{
		case CONST.AndroidMarket.GooglePlay:
			GoogleIAB.init(CONST.PUBLIC_KEY);
			break;
		case CONST.AndroidMarket.Amazon:
			AmazonIAP.initiateItemDataRequest(new string[] { CONST.BUNDLE1, CONST.BUNDLE2, CONST.BUNDLE3 });
			break;
		}
	}	
	
	/// <summary>
	/// Requests the owned purchases again; the matching callbacks then pass each one to
	/// UnlockBundle and raise restorationDone.
	/// </summary>
	public void RestoreIAB()
	{
		UnlockManager.ActivePopup = false;
		if (CONST.TARGET_MARKET == CONST.AndroidMarket.GooglePlay)
		{
			// The inventory is queried directly only once billing has been reported as supported;
			// otherwise the store is started again, and its support callback then runs the query.
			if (CONST.IS_BILLING_SUPPORTED)
			{
				GoogleIAB.setAutoVerifySignatures(true);
				GoogleIAB.queryInventory(new string[] { CONST.BUNDLE1, CONST.BUNDLE2, CONST.BUNDLE3 });
			}
			else
			{
				ReInitializeIAP();
			}
		}
		else
		{
			AmazonIAP.initiateItemDataRequest(new string[] { CONST.BUNDLE1, CONST.BUNDLE2, CONST.BUNDLE3 });
		}
	}

	#region google iab events
	/// <summary>
	/// Records that billing works and queries the inventory right away, so every successful Google
	/// init also restores owned bundles.
	/// </summary>
	void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent!");
		CONST.IS_BILLING_SUPPORTED = true;
		
		GoogleIAB.setAutoVerifySignatures(true);
		GoogleIAB.queryInventory(new string[] { CONST.BUNDLE1, CONST.BUNDLE2, CONST.BUNDLE3 });
	}
	
	
	void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}
	
	
	/// <summary>
	/// Stores a flag under the raw product id and then takes the shared unlock path through the
	/// string overload.
	/// </summary>
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase.productId + ", payload: " + purchase.developerPayload);
		PlayerPrefs.SetInt(purchase.productId, 1);
		purchaseSucceededEvent(purchase.productId, purchase.purchaseToken);
	}
	
	
	/// <summary>
	/// Restores each owned product only while CONST.RESTORATION_ENABLED is on, but always raises
	/// restorationDone and sets the restoration flag.
	/// </summary>
	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debug.Log("queryInventorySucceededEvent");
		Utils.logObject(purchases);
		Utils.logObject(skus);
		
		if (CONST.RESTORATION_ENABLED)
		{
			foreach (GooglePurchase purchase in purchases)
			{
				Debug.Log("Restoring: " + purchase.productId);
				PlayerPrefs.SetInt(purchase.productId, 1);
				purchaseSucceededEvent(purchase.productId, purchase.purchaseToken);
			}
		}
		
		if (restorationDone != null)
		{
			restorationDone();
		}
		
		// Written after the handlers run, so restorationDone subscribers still see the flag's
		// earlier value.
		PlayerPrefs.SetInt(CONST.KEY_RESTORATION, 1);
	}
	
	
	/// <summary>
	/// Only the Google failure raises restorationFailed; listeners waiting on a restore receive no
	/// other signal here.
	/// </summary>
	void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
		
		if (restorationFailed != null)
		{
			restorationFailed();
		}
	}
	#endregion
	
	
	#region amazon iap events
	/// <summary>
	/// Amazon marks billing as supported as soon as its SDK is available; Google does so only in
	/// billingSupportedEvent.
	/// </summary>
	void onSdkAvailableEvent(bool isTestMode)
	{
		Debug.Log("onSdkAvailableEvent. isTestMode: " + isTestMode);
		CONST.IS_BILLING_SUPPORTED = true;
	}
	
	
	void onGetUserIdResponseEvent(string userId)
	{
		Debug.Log("onGetUserIdResponseEvent: " + userId);
	}
	
	
	void itemDataRequestFailedEvent()
	{
		Debug.Log("itemDataRequestFailedEvent");
	}
	
	
	void itemDataRequestFinishedEvent(List<string> unavailableSkus, List<AmazonItem> availableItems)
	{
		Debug.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count);
	}
	
	/// <summary>
	/// Shared by both stores' success paths: it unlocks the bundle and then clears the pending
	/// purchase flag.
	/// </summary>
	public void purchaseSucceededEvent(string productId, string developerPayload)
	{
		Debug.Log("purchaseSucceededEvent: "+productId);
		UnlockBundle(productId);
		DoCleanup();
	}
	
	
	/// <summary>
	/// Amazon purchases go through the same unlock and cleanup steps as Google ones, using the
	/// receipt's sku as the product id.
	/// </summary>
	void purchaseSuccessfulEvent(AmazonReceipt receipt)
	{
		Debug.Log("purchaseSuccessfulEvent: " + receipt);
		UnlockBundle(receipt.sku);
		DoCleanup();
	}
	
	
	void purchaseUpdatesRequestFailedEvent()
	{
		Debug.Log("purchaseUpdatesRequestFailedEvent");
	}
	
	
	/// <summary>
	/// Unlocks a bundle for each receipt; the revoked skus are only counted in the log and nothing
	/// is locked for them.
	/// </summary>
	void purchaseUpdatesRequestSuccessfulEvent(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
		Debug.Log("purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
		// Unlike the purchase handlers, this loop does not call DoCleanup.
		foreach (AmazonReceipt receipt in receipts)
		{
			Debug.Log(receipt);
			
			UnlockBundle(receipt.sku);
		}
		
		if (restorationDone != null)
		{
			restorationDone();
		}
		
		PlayerPrefs.SetInt(CONST.KEY_RESTORATION, 1);
	}
	#endregion
	
	/// <summary>
	/// Handles failed purchases from both stores, since both failure events pass a string reason.
	/// </summary>
	void purchaseFailedEvent(string reason)
	{
		DoCleanup();
		Debug.Log("purchaseFailedEvent: " + reason);
	}
	
	/// <summary>
	/// Resets the "_buy_bundle" pref to 0 after every purchase, whether it succeeded or failed.
	/// </summary>
	void DoCleanup()
	{
		PlayerPrefs.SetInt("_buy_bundle",0);
	}
}
