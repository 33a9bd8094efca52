/*
 * Runs the track selection screen: it loads a UI prefab chosen for the screen type, wires five
 * buttons, and shows one of eight track panels whose child names join the saved drift mode and a
 * track suffix. Moving left or right, by arrow button or horizontal swipe, skips tracks that
 * UnlockManager reports as hidden, then refreshes the padlock, the CONST track properties and the
 * cup labels. Starting a race on an unlocked track saves the choice to PlayerPrefs and loads that
 * track's scene. On a locked track a popup appears instead, and for bundle tracks a Yes answer
 * stores the bundle id and opens the shop.
 */
#undef BGMOGG

using UnityEngine;
using System.Collections;

// Controls the TrackSelectionScene interactivity

public class TrackSelectionController : UIController {
    /// <summary>
    /// Must equal the number of suffixes added to _trackList in Start, because indexes wrap modulo
    /// this value.
    /// </summary>
    private const int TOTAL_TRACK = 8;

    private GameObject uiParentGO=null;
    private UIButton[] btnList = new UIButton[5];
    private GameObject tracksGO;
    private GameObject cupsPanelGO;

    private SpriteText goldenCupText, silverCupText, bronzeCupText;

    /// <summary>
    /// _isLocked describes the track on screen; SyncUnlockLock refreshes it, and OnBack,
    /// OnRaceStart and the popup callbacks read it. _isHidden holds the result of the last hidden
    /// check made while stepping.
    /// </summary>
    private bool _isLocked = false;
    private bool _isHidden = false;

    private string IPHONE_PREFAB = "SETECT_COURSE_480";
    private string RETINA_PREFAB = "SETECT_COURSE_960";
    private string IPAD_PREFAB = "SETECT_COURSE_1024";
    private string ANDROID_PREFAB = "SETECT_COURSE_827";
    private string OTHERS_PREFAB = "SETECT_COURSE_827";

    /// <summary>
    /// _prevIndex is the track being left; its panel is hidden after the new one is shown.
    /// </summary>
    private int _currentIndex = 0;
    private int _prevIndex = 0;

	/// <summary>
	/// Drift mode read from PlayerPrefs; it prefixes the track panel names and decides the cups
	/// display and which padlock is used.
	/// </summary>
	private string _currentMode;

    private GameObject crntTrackGO;
    private GameObject prevTrackGO;

    private ArrayList _trackList = new ArrayList();

    private GUITexture _bg;

    private string ASSETS_PATH = "Images/track_selection/";

    private GameObject padlockCareer = null;
    private GameObject padlockPractice = null;
    private UnlockManager _unlockManager;
    /// <summary>
    /// Difficulty level from PlayerPrefs, passed to the lock checks and to CONST.InitProperty.
    /// </summary>
    private int _diffLevel;
    /// <summary>
    /// Lock keys are built from this prefix and a 1-based track number: index 0 checks
    /// Unlock_Track1, and index 7 checks Unlock_Track8.
    /// </summary>
    private string strPrefix = "Unlock_Track"; // for AICSTrackLock
    private Vector3 _driftLockPos = new Vector3(0.25f, 0.36f, 0.0f); // for AICSTrackLock
    private Vector3 _practiceLockPos = new Vector3(0.4f, 0.35f, 0.0f); // for AICSTrackLock

    public override void Awake()
    {
		base.Awake();

        // Same per-UI prefab choice as ShopController: Android loads from Prefabs/UINew/, and
        // every other type loads from Prefabs/UI/.
        if(CONST.GAME_UI == UIType.UIIphone) {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UI/" + IPHONE_PREFAB));
        } else if (CONST.GAME_UI == UIType.UIRetina) {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UI/" + RETINA_PREFAB));
        } else if(CONST.GAME_UI == UIType.UIIpad) {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UI/" + IPAD_PREFAB));
        } else if(CONST.GAME_UI == UIType.UIAndroid) {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UINew/" + ANDROID_PREFAB));
        } else {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UI/" + OTHERS_PREFAB));
        }
      
        float deltaRatio = GameUtil.GetDeltaRatio();
        uiParentGO.transform.localScale = new Vector3(deltaRatio, 1.0f, 1.0f);

		// Read once here, so the mode stays fixed for the life of this screen.
		_currentMode = PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);

        guiLayer = Camera.main.GetComponent("GUILayer") as GUILayer;
        _unlockManager = UnlockManager.GetInstance();

        _diffLevel = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
	}
    

	public override void Start() {
		base.Start();

        GameObject gObj = null;
        // Buttons bind to handlers through method-name strings, which must match the public
        // methods below.
        GameObject btnsPnlGO = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");

        gObj = GameUtil.FindChildByName(btnsPnlGO, "BUTTON_HIGHSCORES");
        btnList[0] = gObj.GetComponent<UIButton>();
        btnList[0].scriptWithMethodToInvoke = this;
        btnList[0].methodToInvoke = "OnBestScore";

        gObj = GameUtil.FindChildByName(btnsPnlGO, "BUTTON_LEFTARROW");
        btnList[1] = gObj.GetComponent<UIButton>();
        btnList[1].scriptWithMethodToInvoke = this;
        btnList[1].methodToInvoke = "OnBack";

        gObj = GameUtil.FindChildByName(btnsPnlGO, "BUTTON_RIGHTARROW");
        btnList[2] = gObj.GetComponent<UIButton>();
        btnList[2].scriptWithMethodToInvoke = this;
        btnList[2].methodToInvoke = "OnRaceStart";

        gObj = GameUtil.FindChildByName(btnsPnlGO, "BUTTON_MAIN_LEFTARROW");
        btnList[3] = gObj.GetComponent<UIButton>();
        btnList[3].scriptWithMethodToInvoke = this;
        btnList[3].methodToInvoke = "OnChangeTrackLeft";
        btnList[3].touchScaleFactor = new Vector3(1.5f, 1.0f, 1.5f);

        gObj = GameUtil.FindChildByName(btnsPnlGO, "BUTTON_MAIN_RIGHTARROW");
        btnList[4] = gObj.GetComponent<UIButton>();
        btnList[4].scriptWithMethodToInvoke = this;
        btnList[4].methodToInvoke = "OnChangeTrackRight";
        btnList[4].touchScaleFactor = new Vector3(1.5f, 1.0f, 1.5f);

        cupsPanelGO = GameUtil.FindChildByName(uiParentGO, "UI_CUPS_PANEL");
        gObj = GameUtil.FindChildByName(cupsPanelGO, "TEXT_GOLDEN_CUP");
        goldenCupText = gObj.GetComponent<SpriteText>();

        gObj = GameUtil.FindChildByName(cupsPanelGO, "TEXT_SILVER_CUP");
        silverCupText = gObj.GetComponent<SpriteText>();

        gObj = GameUtil.FindChildByName(cupsPanelGO, "TEXT_BRONZE_CUP");
        bronzeCupText = gObj.GetComponent<SpriteText>();

        tracksGO = GameUtil.FindChildByName(uiParentGO, "UI_TRACKS");
        // All track panels and both padlocks start hidden; Start then reveals only the current
        // track, and SyncUnlockLock decides the padlock.
        tracksGO.BroadcastMessage("Hide", true);

        padlockCareer = GameUtil.FindChildByName(uiParentGO, "UI_PADLOCK_CAREER");
        padlockPractice = GameUtil.FindChildByName(uiParentGO, "UI_PADLOCK_PRACTICE");

        padlockCareer.SendMessage("Hide", true);
        padlockPractice.SendMessage("Hide", true);

        // Cup targets appear only in DRIFT_TYPE1; any other mode disables the whole cups panel.
        if (_currentMode == CONST.DRIFT_TYPE1)
        {

            goldenCupText.Text = CONST.GOLDEN_CUP_PTS.ToString() + " pts";
            silverCupText.Text = CONST.SILVER_CUP_PTS.ToString() + " pts";
            bronzeCupText.Text = CONST.BRONZE_CUP_PTS.ToString() + " pts";
        }
        else
        {
            cupsPanelGO.SetActiveRecursively(false);
        }

        // Order matters: this index is the one saved in PlayerPrefs, mapped to track_N scenes in
        // OnRaceStart and to bundles in IsBundleTrack and GetBundleIndex.
        _trackList.Add("_BEGINNER");
        _trackList.Add("_AMATEUR");
        _trackList.Add("_PRO");
        _trackList.Add("_EXPERT");
        _trackList.Add("_MASTER");
        _trackList.Add("_ENDURANCE");
        _trackList.Add( "_AMERICAN");
        _trackList.Add("_JAPAN");

        // DRIFT_TYPE2 reopens the last selected track. Other modes first take a just-unlocked
        // track and clear that key, so it is used only once; a stored 0 means none and falls back
        // to the last selected track.
        if(_currentMode == CONST.DRIFT_TYPE2) {
            _currentIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_TRACK, 0);
        } else {
            // go to the unlocked track after unlocking
            _currentIndex = PlayerPrefs.GetInt(CONST.KEY_UNLOCKED_TRACK, 0);
            if(_currentIndex == 0) {
                _currentIndex = PlayerPrefs.GetInt(CONST.KEY_LAST_SELECTED_TRACK, 0);
            }
            PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK, 0);
        }

        //change touchMinY,maxY
        float adjust = Screen.height / CONST.BASE_HEIGHT;
        // Scaled as in ShopController; for example, an adjust of 2 gives a 60–400 band.
        touchMinY = (int)(touchMinY * adjust);
        touchMaxY = (int)(touchMaxY * adjust);
        // Lock state is settled before the panel is shown and before UpdateUI runs.
        SyncUnlockLock();
        
        string elemName = _currentMode + _trackList[_currentIndex];
        crntTrackGO = GameUtil.FindChildByName(tracksGO, elemName);
        crntTrackGO.SendMessage("Hide", false);
       

        // InitProperty runs before UpdateUI, so the cup labels set above are rewritten from the
        // CONST values after this call.
        CONST.InitProperty(_diffLevel, _currentIndex);
        Invoke("HideLoadingScreen", 1.0f);
        UpdateUI();
        
        UIMusicController.GetInstance().PlayMusic("intro_loop");
	}

    /// <summary>
    /// Same swipe detection as ShopController: a touch on a layer-17 GUI element ends the scan, and
    /// an Ended touch that began inside the band and moved more than 30 pixels horizontally changes
    /// track; rightward travel goes back and leftward travel goes forward.
    /// </summary>
    public override void Update()
    {
        for(int i = 0; i < iPhoneInput.touches.Length; i++)
        {
            iPhoneTouch touch = iPhoneInput.touches[i];
            GUIElement hitObject = guiLayer.HitTest(touch.position);
            if (hitObject != null && hitObject.gameObject.layer == 17)
            {
                return;//if the hit object is UI return.
            }

            if (touch.phase == iPhoneTouchPhase.Began)
            {
                startedTouch = true;
                touchStartPoint = touch.position;
            }
            if (touch.phase == iPhoneTouchPhase.Canceled)
            {
                startedTouch = false;
            }
            if (touch.phase == iPhoneTouchPhase.Ended
                && touchStartPoint.y < touchMaxY && touchStartPoint.y > touchMinY)
            {
                touchEndPoint = touch.position;
                if (startedTouch)
                {
                    //ignore Y
                    touchStartPoint.y = touchEndPoint.y = 0;
                    if (Vector2.Distance(touchStartPoint, touchEndPoint) > 30)
                    {
                        if (touchStartPoint.x < touchEndPoint.x)
                            SendMessage("GoToPrev");
                        else if (touchStartPoint.x > touchEndPoint.x)
                            SendMessage("GoToNext");
                        break;
                    }
                }
                startedTouch = false;
            }
        }
    }
    
    /// <summary>
    /// Steps forward with wrap-around and keeps stepping while the track is hidden. For example,
    /// from index 4, if Unlock_Track6 is hidden the loop checks Unlock_Track7 and lands on index 6
    /// when that track is not hidden.
    /// </summary>
    private void GoToNext()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);

        _prevIndex = _currentIndex;
        _currentIndex = (_currentIndex + 1) % TOTAL_TRACK;
        
        _isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex+1).ToString()));

        while(_isHidden) {
            _currentIndex = (_currentIndex + 1) % TOTAL_TRACK;

            _isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex+1).ToString()));

            if(_currentIndex == TOTAL_TRACK) {
                break;
        }
    }

        // The new panel is shown before the old one is hidden; both names are the mode plus the
        // suffix.
        string elemName = _currentMode + _trackList[_currentIndex];
        crntTrackGO = GameUtil.FindChildByName(tracksGO, elemName);
        crntTrackGO.SendMessage("Hide", false);

        elemName = _currentMode + _trackList[_prevIndex];
        prevTrackGO = GameUtil.FindChildByName(tracksGO, elemName);
        prevTrackGO.SendMessage("Hide", true);

        // Lock state, CONST properties and labels are refreshed for the new index in the same
        // order as Start.
        SyncUnlockLock();
        CONST.InitProperty(_diffLevel, _currentIndex);
        UpdateUI();

        Debug.Log(_currentIndex);
        Debug.Log(_isHidden);
    }

    /// <summary>
    /// Mirror of GoToNext. Adding TOTAL_TRACK keeps the modulo non-negative, so index 0 steps to 7.
    /// The skip loop also stops when it reaches index 0.
    /// </summary>
    private void GoToPrev()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);

        _prevIndex = _currentIndex;
        _currentIndex = (_currentIndex - 1 + TOTAL_TRACK) % TOTAL_TRACK;

        _isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex+1).ToString()));

        while(_isHidden) {
            _currentIndex = (_currentIndex - 1 + TOTAL_TRACK) % TOTAL_TRACK;

            _isHidden = _unlockManager.IsHidden(_unlockManager.NameToKey(strPrefix + (_currentIndex+1).ToString()));

            if(_currentIndex == 0) {
                break;
            }
        }

        string elemName = _currentMode + _trackList[_currentIndex];
        crntTrackGO = GameUtil.FindChildByName(tracksGO, elemName);
        crntTrackGO.SendMessage("Hide", false);

        elemName = _currentMode + _trackList[_prevIndex];
        prevTrackGO = GameUtil.FindChildByName(tracksGO, elemName);
        prevTrackGO.SendMessage("Hide", true);

        SyncUnlockLock();
        CONST.InitProperty(_diffLevel, _currentIndex);
        UpdateUI();

        Debug.Log(_currentIndex);
        Debug.Log(_isHidden);
    }

    /// <summary>
    /// Shows the padlock for the current mode only when the track's key is locked at this
    /// difficulty, and hides both padlocks otherwise. Career is used for DRIFT_TYPE1 and practice
    /// for any other mode.
    /// </summary>
    private void SyncUnlockLock() {
        _isLocked = _unlockManager.IsLocked(_unlockManager.NameToKey(strPrefix + (_currentIndex+1).ToString()), _diffLevel);

        if(!_isLocked) {
            padlockCareer.SendMessage("Hide", true);
            padlockPractice.SendMessage("Hide", true);
        } else {
            if(_currentMode == CONST.DRIFT_TYPE1) {
                padlockCareer.SendMessage("Hide", false);
            } else {
                padlockPractice.SendMessage("Hide", false);
            }
        }
    }

    /// <summary>
    /// Rewrites the cup labels from CONST; in other modes the panel is disabled, so nothing is
    /// updated.
    /// </summary>
    private void UpdateUI()
    {
        if (_currentMode == CONST.DRIFT_TYPE1)
        {
            goldenCupText.Text = CONST.GOLDEN_CUP_PTS.ToString() + " pts";
            silverCupText.Text = CONST.SILVER_CUP_PTS.ToString() + " pts";
            bronzeCupText.Text = CONST.BRONZE_CUP_PTS.ToString() + " pts";
        }
    }

    GUILayer guiLayer;
    /// <summary>
    /// Swipe band and tracking state, used by Update in the same way as in ShopController.
    /// </summary>
    int touchMinY = 30;
    int touchMaxY = 200;

    bool startedTouch = false;
    Vector2 touchStartPoint;
    Vector2 touchEndPoint;

    /// <summary>
    /// Loads from Resources under ASSETS_PATH; a missing asset yields null.
    /// </summary>
    private Texture LoadTexture(string fileName)
    {
        print(fileName);
        string filePath = ASSETS_PATH + fileName;

        Texture texture = (Texture) Resources.Load(
            filePath
            , typeof(Texture));

        return texture;
    }

    /// <summary>
    /// The index is saved only when the track is unlocked, so a locked track is not stored as the
    /// last selection.
    /// </summary>
    public void OnBack() {
        if (!_isLocked)
            PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_TRACK, _currentIndex);
        PlaySoundById(UISound.SELECT_SOUND);
        StartCoroutine(LoadLevelByName(CONST.CAR_SELECTION));
    }

    /// <summary>
    /// A locked track never starts: the method plays the locked sound, shows a popup and returns.
    /// </summary>
    public void OnRaceStart() {
        string msg = null;

        if(_isLocked) {
            msg = GetLockedMsg(_currentIndex);

            PlaySoundById(UISound.LOCKED_SOUND);

            // Tracks 5 to 7 are bundle tracks and get a Yes/No popup that leads to the shop; other
            // tracks get an information popup.
            if (!IsBundleTrack(_currentIndex)) {
                PopUpManager.GetInstance().ShowInfoPopUp(msg, this.gameObject, "OnPopUpClose", PopUpTitleId.PopUp_Title_Locked);
            } else {
                PopUpManager.GetInstance().ShowYesNoPopUp(msg, this.gameObject, "OnPopUpDMCCShop", PopUpTitleId.PopUp_Title_Locked);
            }
            return;
        }
        PlaySoundById(UISound.SELECT_SOUND);

        // start race
        string trackName = null;
        string sceneName = null;
        // Scene and track constant follow the index: index 0 loads track_1 with CONST.TRACK1, and
        // the final else covers index 7.
        if (_currentIndex == 0) {
            sceneName = "track_1";
            trackName = CONST.TRACK1;
        } else if (_currentIndex == 1) {
            sceneName = "track_2";
            trackName = CONST.TRACK2;
        } else if (_currentIndex == 2) {
            sceneName = "track_3";
            trackName = CONST.TRACK3;
        } else if (_currentIndex == 3) {
            sceneName = "track_4";
            trackName = CONST.TRACK4;
        } else if (_currentIndex == 4) {
            sceneName = "track_5";
            trackName = CONST.TRACK5;
        } else if (_currentIndex == 5) {
            sceneName = "track_6";
            trackName = CONST.TRACK6;
        } else if (_currentIndex == 6) {
            sceneName = "track_7";
            trackName = CONST.TRACK7;
        } else {
            sceneName = "track_8";
            trackName = CONST.TRACK8;
        }
        // Sets the _stop_music flag and stops the menu music before the race scene loads.
        PlayerPrefs.SetInt("_stop_music", 1);
        UIMusicController.GetInstance().StopAudio();

        int camLevel = PlayerPrefs.GetInt(CONST.KEY_CAMERA_LEVEL, 0);
        CONST.InitCameraProperty(camLevel);

        // Difficulty is read again from PlayerPrefs here instead of using _diffLevel from Awake.
        int diffLevel = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);
        CONST.InitProperty(diffLevel, _currentIndex);
        // Before loading, this saves the last selection, the track index, the scene name and the
        // track name.
        PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_TRACK, _currentIndex);
        PlayerPrefs.SetInt(CONST.KEY_TRACK_INDEX, _currentIndex);
        PlayerPrefs.SetString(CONST.KEY_LOADED_TRACK, sceneName);       
        PlayerPrefs.SetString(CONST.KEY_TRACK_NAME, trackName);

        StartCoroutine(LoadLevelByName(sceneName));
    }

    /// <summary>
    /// Indexes 1 to 4 have their own locked messages. Other indexes go to GetBundleIndex: 5 gives
    /// the first bundle's text, while 6, 7 and also 0 give the second's, so the final null is not
    /// reached.
    /// </summary>
    private string GetLockedMsg(int index) {
        if(index == 1) // order = AINCSTrackLocks List
        return PopUpBodyText.LockedTrack02;
        if(index == 2)
        return PopUpBodyText.LockedTrack03;
        if(index == 3)
        return PopUpBodyText.LockedTrack04;
        if(index == 4)
        return PopUpBodyText.LockedTrack05;
        if(GetBundleIndex(index) == 0)
            return PopUpBodyText.TrackBundle1Info;
        if(GetBundleIndex(index) == 1)
            return PopUpBodyText.TrackBundle2Info;
        return null;
    }

    #region EVENTS

    /// <summary>
    /// Button handlers reach the private stepping methods by name through SendMessage, the same
    /// path that swipes take.
    /// </summary>
    public void OnChangeTrackLeft() {
        SendMessage("GoToPrev");
    }

    public void OnChangeTrackRight() {
        SendMessage("GoToNext");
    }
    
    /// <summary>
    /// Saves the current index as both the track index and the last selection before opening the
    /// leaderboard, whether or not the track is locked.
    /// </summary>
    public void OnBestScore() {        
        PlaySoundById(UISound.SELECT_SOUND);

        PlayerPrefs.SetInt(CONST.KEY_TRACK_INDEX, _currentIndex);
        PlayerPrefs.SetInt(CONST.KEY_LAST_SELECTED_TRACK, _currentIndex);
        StartCoroutine(LoadLevelByName(CONST.LEADER_BOARD));        
    }


    /// <summary>
    /// Callback of the information popup; while the track is still locked, it shows the mode's
    /// padlock again.
    /// </summary>
    private void OnPopUpClose(PopUpResponse pType) {
        print(pType.ToString() + " Loack State: " + _isLocked);
        if (_isLocked)
        {
            if (_currentMode == CONST.DRIFT_TYPE1)
            {
                padlockCareer.SendMessage("Hide", false);
            }
            else
            {
                padlockPractice.SendMessage("Hide", false);
            }
        }
    }

    /// <summary>
    /// Indexes 5, 6 and 7 are the _ENDURANCE, _AMERICAN and _JAPAN entries of _trackList.
    /// </summary>
    private bool IsBundleTrack(int index) {
        if(index == 5 || index == 6 || index == 7) {
            return true;
        }
        return false;
    }    

    /// <summary>
    /// Index 5 maps to bundle 0 and every other index to 1; these ids follow the order of
    /// bundelList in ShopController, where 0 is FEATURES_ENDURANCE and 1 is FEATURES_ULTIMATE.
    /// </summary>
    private int GetBundleIndex(int index) {
        if(index == 5) return 0;
        return 1;
    }

    /// <summary>
    /// Yes stores the bundle id under KEY_BUNDEL_ID, which ShopController and ShopFeatureController
    /// read, then loads CONST.DMC_SHOP. Any other answer shows the padlock again if the track is
    /// still locked.
    /// </summary>
    private void OnPopUpDMCCShop(PopUpResponse pType) {
        print(pType.ToString());
        if(pType == PopUpResponse.Ok_Yes) {
            PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, GetBundleIndex(_currentIndex));
            StartCoroutine(LoadLevelByName(CONST.DMC_SHOP));
        } else if (_isLocked)
        {
            if (_currentMode == CONST.DRIFT_TYPE1)
            {
                padlockCareer.SendMessage("Hide", false);
            }
            else
            {
                padlockPractice.SendMessage("Hide", false);
            }
        }
    }
    #endregion
}
