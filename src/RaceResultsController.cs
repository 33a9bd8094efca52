/*
 * Runs the post-race results screen. Awake builds the resolution-specific UI prefab, reads the
 * race results saved in PlayerPrefs and fills either the drift-mode or the practice-mode text
 * panel. Start writes the race total back into PlayerPrefs. In drift mode with time left, Update
 * first counts the remaining time down before showing totals. UnlockItems is a step sequence
 * driven by unlockStep: each popup callback calls it again, so placement, car unlock, bonus car or
 * track unlock, and the leaderboard offer appear one after another. Accepting the leaderboard
 * offer sets openKeyBoard, which FixedUpdate turns into an on-screen keyboard whose cleaned-up
 * name feeds the leaderboard popup.
 */
using UnityEngine;

using System.Text.RegularExpressions;

public class RaceResultsController : UIController 
{
    const string ASSETS_PATH = "Images/race_results/";
    GameObject uiParentGO;
    /// <summary>
    /// Toggle buttons used as multi-state images: Start picks their state by drift type or track
    /// name, and Awake disables them as controls.
    /// </summary>
    UIStateToggleBtn uiTitle,panelBG,panelTitle;
    public GameObject leaderBoardPopUp;
	
	UIButton btnEdit;
	UIButton btnSubmit;
    /// <summary>
    /// Prefab names per UI type; Android and others share a name, but Android loads from the
    /// "Prefabs/UINew/" folder instead of "Prefabs/UI/".
    /// </summary>
    string IPHONE_PREFAB = "RACE_RESULTS_480";
    string RETINA_PREFAB = "RACE_RESULTS_960";
    string IPAD_PREFAB   = "RACE_RESULTS_1024";
	string ANDROID_PREFAB   = "RACE_RESULTS_827";    
    string OTHERS_PREFAB = "RACE_RESULTS_827";
    
    SpriteText leaderBoardName;
    SpriteText leaderBoardScore;
    
    string _trackName;
    string _driftType;
    float  _raceScore;
    float _raceTimeLeft;
    float _raceBestCombo;
    float _raceTopSpeed;
    float _raceStartTime;
    float _raceEndTime;
    
    /// <summary>
    /// Career total kept per difficulty level; it is stored as a float in PlayerPrefs and cast to
    /// long here.
    /// </summary>
    long  _careerTotal;
    /// <summary>
    /// In drift mode this is score plus 100 per whole second left; practice mode never assigns it,
    /// so it stays 0 there.
    /// </summary>
    float _raceTotal;
    
    int _diffLevel;

    GameObject driftModeTexts;
    GameObject practiceModeTexts;
    SpriteText _bronzeCupText;
    SpriteText _currentTotalText;
    SpriteText _goldenCupText;
    SpriteText _raceTotalText;
    SpriteText _scoreText;
    SpriteText _silverCupText;
    SpriteText _timeLeftText;
    
    SpriteText _comboText;
    SpriteText _timeText;
    SpriteText _topSpeedText;
    
    /// <summary>
    /// True while Update runs the time-left countdown animation.
    /// </summary>
    bool _doTimerSimulation = false;
    
    UnlockManager _unlockManager;
    GameObject _rollingSound;
      
    /// <summary>
    /// One-shot request flag; the next FixedUpdate clears it and opens the keyboard.
    /// </summary>
    bool openKeyBoard = false;
    iPhoneKeyboard keyboard;
    /// <summary>
    /// Position in the UnlockItems sequence; it is advanced before each popup so that popup's
    /// callback, which calls UnlockItems again, resumes at the next step.
    /// </summary>
    int unlockStep=0;
    
    /// <summary>
    /// Five slots, of which Awake fills three.
    /// </summary>
    UIButton[] btnList = new UIButton[5];
    /// <summary>
    /// Blocks the three navigation buttons until UnlockItems first runs or the screen was reached
    /// from the leaderboard.
    /// </summary>
    bool _buttonLocked = true;
    
    string textInput = "Enter Name";
	
	/// <summary>
	/// Wires every UI reference by child name, so the prefab hierarchy names must match these
	/// strings or the lookups fail. The button method names are plain strings and must match the
	/// handlers below.
	/// </summary>
	public override void Awake() { 
        base.Awake();                
                
        if(CONST.GAME_UI == UIType.UIIphone){
           uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + IPHONE_PREFAB)) as GameObject;
		}else if(CONST.GAME_UI == UIType.UIRetina){
            uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + RETINA_PREFAB)) as GameObject;
        }else if(CONST.GAME_UI == UIType.UIIpad){
            uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + IPAD_PREFAB)) as GameObject;
		}else if(CONST.GAME_UI == UIType.UIAndroid){
            uiParentGO = Instantiate(Resources.Load("Prefabs/UINew/" + ANDROID_PREFAB)) as GameObject;
        }else{
            uiParentGO = Instantiate(Resources.Load("Prefabs/UI/" + OTHERS_PREFAB)) as GameObject;
		}
        
        float ratio = GameUtil.GetDeltaRatio();
        
        // Only the X axis is scaled by the device ratio; Y and Z stay 1.
        uiParentGO.transform.localScale = new Vector3(ratio,1,1);
        
        // leaderBoardPopUp is a public field and is used here without assignment, so it must be
        // set before Awake runs.
        leaderBoardPopUp.transform.localScale = new Vector3(ratio,1,1);
        
        GameObject popButtons = GameUtil.FindChildByName(leaderBoardPopUp, "UI_BUTTONS");
        GameObject edit = null, submit = null, name = null, score = null;
        
        edit = GameUtil.FindChildByName(popButtons, "BUTTON_EDIT");
		btnEdit = edit.GetComponent<UIButton>();
		btnEdit.scriptWithMethodToInvoke = this;
		btnEdit.methodToInvoke = "OnEdit";
		
        submit = GameUtil.FindChildByName(popButtons, "BUTTON_SUBMIT");
		btnSubmit = submit.GetComponent<UIButton>();
		btnSubmit.scriptWithMethodToInvoke = this;
		btnSubmit.methodToInvoke = "OnSubmit";
		
        name = GameUtil.FindChildByName(leaderBoardPopUp, "LEADERBOARD_NAME");
		leaderBoardName= name.GetComponent<SpriteText>();
		
        score = GameUtil.FindChildByName(leaderBoardPopUp, "LEADERBOARD_SCORE");
		leaderBoardScore = score.GetComponent<SpriteText>();
		
		
        GameObject childGO = null;
        GameObject btnsGO = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");
        childGO = GameUtil.FindChildByName(btnsGO, "BUTTON_LEFTARROW");
        btnList[0] = childGO.GetComponent<UIButton>();        
        btnList[0].scriptWithMethodToInvoke = this;
        btnList[0].methodToInvoke = "OnBackButtonTouch";
        
        childGO = GameUtil.FindChildByName(btnsGO, "BUTTON_RIGHTARROW");
        btnList[1] = childGO.GetComponent<UIButton>();
        btnList[1].scriptWithMethodToInvoke = this;
        btnList[1].methodToInvoke = "OnContinueButtonTouch";

        childGO = GameUtil.FindChildByName(btnsGO, "BUTTON_HIGHSCORES");
        btnList[2] = childGO.GetComponent<UIButton>();
        btnList[2].scriptWithMethodToInvoke = this;
        btnList[2].methodToInvoke = "OnLeaderBoardButtonTouch";
            
        GameObject panelBgGO = GameUtil.FindChildByName(uiParentGO, "UI_SCORE_PANEL");
        panelBG = panelBgGO.GetComponent<UIStateToggleBtn>();
        panelBG.controlIsEnabled = false;
        
        childGO = GameUtil.FindChildByName(uiParentGO, "UI_TITLE_RESULTS");
        uiTitle = childGO.GetComponent<UIStateToggleBtn>();
        uiTitle.controlIsEnabled = false;
        
        childGO = GameUtil.FindChildByName(panelBgGO, "PANEL_TITLE");
        panelTitle = childGO.GetComponent<UIStateToggleBtn>();
        panelTitle.controlIsEnabled = false;


        driftModeTexts = GameUtil.FindChildByName(panelBgGO, "TEXT_DRIFT_RESULT");
        practiceModeTexts = GameUtil.FindChildByName(panelBgGO, "TEXT_PRACTICE_RESULT");
        
        // The drift type read here decides which result panel is used below and which scoring path
        // Start and UnlockItems follow.
        _trackName = PlayerPrefs.GetString(CONST.KEY_TRACK_NAME, CONST.DEFAULT_TRACK);
        _driftType = PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);
        _diffLevel = PlayerPrefs.GetInt(CONST.KEY_DIFFICULTY_LEVEL, 0);  
        
        _raceScore = PlayerPrefs.GetFloat(CONST.KEY_RACE_SCORE, 0);
        _raceTimeLeft = PlayerPrefs.GetFloat(CONST.KEY_RACE_TIME_LEFT, 0);
        _raceBestCombo = PlayerPrefs.GetFloat(CONST.KEY_RACE_BEST_COMBO, 0);
        // Top speed is stored as an int and held in a float field.
        _raceTopSpeed = PlayerPrefs.GetInt(CONST.KEY_RACE_TOP_SPEED, 0);
        _raceStartTime = PlayerPrefs.GetFloat(CONST.KEY_RACE_START_TIME, 0);
        _raceEndTime = PlayerPrefs.GetFloat(CONST.KEY_RACE_END_TIME, 0);
        
        // The key is the base key with the level appended, e.g. level 2 reads KEY_CAREER_TOTAL +
        // "2".
        _careerTotal = (long)PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOTAL + _diffLevel, 0);
		
        // Only the active mode's text fields are looked up; the other mode's fields stay null and
        // its panel is hidden, so any code touching them must check the drift type first.
        if(_driftType == CONST.DRIFT_TYPE1){
            
            _bronzeCupText = GameUtil.FindChildByName(driftModeTexts, "bronze_cup_text").GetComponent<SpriteText>();
            _currentTotalText = GameUtil.FindChildByName(driftModeTexts, "current_total_text").GetComponent<SpriteText>();
            _goldenCupText = GameUtil.FindChildByName(driftModeTexts, "golden_cup_text").GetComponent<SpriteText>();
            _raceTotalText = GameUtil.FindChildByName(driftModeTexts, "race_total_text").GetComponent<SpriteText>();
            _scoreText = GameUtil.FindChildByName(driftModeTexts, "score_text").GetComponent<SpriteText>();
            _silverCupText = GameUtil.FindChildByName(driftModeTexts, "silver_cup_text").GetComponent<SpriteText>();
            _timeLeftText = GameUtil.FindChildByName(driftModeTexts, "time_left_text").GetComponent<SpriteText>();
            
            practiceModeTexts.SetActiveRecursively(false);
                           
        }else{

            _comboText = GameUtil.FindChildByName(practiceModeTexts, "combo_text").GetComponent<SpriteText>();
            _timeText = GameUtil.FindChildByName(practiceModeTexts, "time_text").GetComponent<SpriteText>();
            _topSpeedText = GameUtil.FindChildByName(practiceModeTexts, "top_speed_text").GetComponent<SpriteText>();
                                    
            driftModeTexts.SetActiveRecursively(false);
        }
        
        _unlockManager = UnlockManager.GetInstance();
    }

    /// <summary>
    /// Shows the stored results, starts the countdown or schedules the unlock sequence, and stores
    /// totals, with the leaderboard return handled separately.
    /// </summary>
    public override void Start() {
        base.Start();
        
        leaderBoardPopUp.BroadcastMessage("Hide",true, SendMessageOptions.DontRequireReceiver);
        
        UIMusicController.GetInstance().PlayMusic("intro_loop");
        
        Invoke("HideLoadingScreen",1f);
        
        // The lite build swaps the banner for a full-screen ad; OnDisable restores the main ad.
        if(!CONST.IS_FULL_VERSION){
            RRAndroidAdController.Instance.HideAd();
    		RRAndroidAdController.Instance.ShowFullScreenAd();
        }
        
        // State names are built from the drift type, e.g. "panel_" plus the type, so the prefab
        // needs a matching state for each type and track name.
        string panelState = "panel_"+_driftType;
        panelBG.SetToggleState(panelState);
        
        panelState = "uiTitle_"+_driftType;
        uiTitle.SetToggleState(panelState);
        
        panelTitle.SetToggleState(_trackName);
        
        // Arriving back from the leaderboard means this race was already processed, so totals are
        // not stored again and the unlock sequence is not rerun.
        string prevScene = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);

		if(_driftType == CONST.DRIFT_TYPE1){
            
            _scoreText.Text = _raceScore + "";
            _timeLeftText.Text = GameUtil.getFormattedTime(_raceTimeLeft,false);
            _goldenCupText.Text = CONST.GOLDEN_CUP_PTS + " pts";
            _silverCupText.Text = CONST.SILVER_CUP_PTS + " pts";
            _bronzeCupText.Text = CONST.BRONZE_CUP_PTS + " pts";
		
            // Example: score 5000 with 12.7 s left gives (int)12.7 = 12, so 12 * 100 = 1200 and a
            // total of 6200.
            _raceTotal = _raceScore + ((int)_raceTimeLeft) * 100;
            
            // The shown career total adds _raceTotal, time bonus included, as the stored one below does.
            long current = (long)(_careerTotal + _raceTotal);
            
		    // First visit: with time left the totals stay blank until Update's countdown finishes,
		    // otherwise they show at once and unlocking starts two seconds later.
		    if(prevScene != CONST.LEADER_BOARD){				
				if(_raceTimeLeft > 0){
					_doTimerSimulation = true;
            	   	_raceTotalText.Text = string.Empty;
                	_currentTotalText.Text = string.Empty;
                    // This sound object lives only for the countdown; Update destroys it when the
                    // time runs out.
                    _rollingSound = Instantiate(Resources.Load("Prefabs/UI/RollingSoundPref")) as GameObject;
				}else{
                	_raceTotalText.Text = _raceTotal + "";
                	_currentTotalText.Text = current + "";
					Invoke("UnlockItems",2f);				
				}
		    }else{
				_buttonLocked = false;
                _raceTotalText.Text = _raceTotal + "";
                // The stored career total already holds this race.
                _currentTotalText.Text = _careerTotal + "";
			}
            
		}else{
            
            // Practice time is the saved end time minus the saved start time.
            float time = _raceEndTime - _raceStartTime;
            
            _comboText.Text = _raceBestCombo + " PTS";
            _timeText.Text = GameUtil.getFormattedTime(time,false);
            _topSpeedText.Text = _raceTopSpeed  +  " MPH";
            
		    if(prevScene != CONST.LEADER_BOARD){	
				// Practice mode gives a longer four-second pause before the unlock sequence.
				Invoke("UnlockItems",4f);				
		    }else{
				_buttonLocked = false;
			}
            
		} 
		
        // Zeroing time left makes a later return from the leaderboard compute _raceTotal as the
        // stored total plus 0 * 100, so the time bonus is not counted twice.
        PlayerPrefs.SetInt(CONST.KEY_SUBMIT_SCORE,0);
        PlayerPrefs.SetFloat(CONST.KEY_RACE_TIME_LEFT,0);
        
        // The race total replaces the race score key, and the career total grows only on the first
        // visit, so returning does not add the race again.
        if(prevScene != CONST.LEADER_BOARD){        
            PlayerPrefs.SetFloat(CONST.KEY_RACE_SCORE,_raceTotal);
            PlayerPrefs.SetFloat(CONST.KEY_CAREER_TOTAL + _diffLevel,_careerTotal+_raceTotal);
        }
	}
    
    /// <summary>
    /// Polls the on-screen keyboard opened on request and turns the finished text into the
    /// leaderboard name. The keyboard is prefilled with the saved player name.
    /// </summary>
    public void FixedUpdate(){
        if(openKeyBoard){
            openKeyBoard = false;
            textInput = PlayerPrefs.GetString(CONST.KEY_PLAYER_NAME,"Enter Name");
            keyboard = iPhoneKeyboard.Open(textInput,  iPhoneKeyboardType.ASCIICapable);
        }
        
        if(keyboard != null){
            if(keyboard.done){
                textInput = keyboard.text;
                print("Keyboard Text: " + textInput);
                leaderBoardPopUp.BroadcastMessage("Hide",false, SendMessageOptions.DontRequireReceiver);
                
                string tmpStr = string.Empty;
                
                // Splitting on runs of non-word characters and joining the pieces keeps only
                // letters, digits and underscores, e.g. "Ace Driver!" becomes "AceDriver".
                string[] words = System.Text.RegularExpressions.Regex.Split(textInput, @"\W+");
                
                foreach (string w in words){
                    print(w);
                    if(w.Length > 0) tmpStr += w;
                }
                
                if(tmpStr.Length > 0){
                    textInput = tmpStr;
                }else{
                    // An input with no word characters at all gets this fixed placeholder name.
                    textInput = "Not_Valid_Name";
                }
                
                // Names are cut to 14 characters, e.g. a 20-character name keeps its first 14.
                if(textInput.Length > 14){
                    textInput = textInput.Substring(0,14);
                }
                
                leaderBoardName.Text = textInput;
                    
                // Drift mode submits the race total; practice mode submits the best combo.
                if(_driftType == CONST.DRIFT_TYPE1 ){
                    leaderBoardScore.Text = _raceTotal + "";
                }else{
                    leaderBoardScore.Text = _raceBestCombo + "";
                }
                
                PlayerPrefs.SetString(CONST.KEY_PLAYER_NAME,textInput);
                // Clearing the reference stops further polling until another keyboard is opened.
                keyboard = null;
            }           
        }
    }
    
    /// <summary>
    /// Runs the drift-mode countdown started in Start at ten times real speed, so 12 s left drains
    /// in about 1.2 s.
    /// </summary>
    public override void Update () {
		 
        if(_doTimerSimulation){
			
            _raceTimeLeft -= Time.deltaTime * 10;
			if(_raceTimeLeft>=0){
                _timeLeftText.Text = GameUtil.getFormattedTime(_raceTimeLeft,false);
			}else{
				// Once time drops below zero the totals are shown, the animation stops, unlocking
				// starts two seconds later and the rolling sound is removed.
				long current = (long)(_careerTotal + _raceTotal);
            	_raceTotalText.Text = _raceTotal + "";
                _currentTotalText.Text = current + "";
           
                _doTimerSimulation = false;
                Invoke("UnlockItems",2f);				
                Destroy(_rollingSound);                
			}
        }
	}
    
    /// <summary>
    /// Each call performs one step and either shows a popup whose callback calls back in, or, when
    /// a step has nothing to show, calls itself directly. Gold totals go through placement, car
    /// unlock, bonus car or track unlock, then the leaderboard offer. Silver or bronze totals go
    /// through placement, track unlock, then the offer.
    /// </summary>
    void UnlockItems(){
		_buttonLocked = false;
        // With the "wifi" pref set to 1 the sequence is skipped entirely, though the buttons are
        // still unlocked above.
        if(PlayerPrefs.GetInt("wifi",0)==1){
            return;
        }
		
        if(_raceTotal >= CONST.GOLDEN_CUP_PTS){
            
            if(unlockStep == 0){
                unlockStep++;
                PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.FirstPlace,this.gameObject,"OnPopUpDone",PopUpTitleId.PopUp_Title_Position);
            }else if(unlockStep == 1){
                unlockStep++;
                // When IsLiteGameOver holds, the congrats flag for this difficulty is set before
                // the car unlock, so declining the leaderboard later goes to the congrats page.
                if(IsLiteGameOver()){
                    PlayerPrefs.SetInt(CONST.KEY_SHOW_CONGRATS+_diffLevel,1);
                    UnlockCar();
                }else{
                    UnlockCar();
                }
            }else if(unlockStep == 2){
                unlockStep++;
                // The bonus car needs every track's flag; otherwise this step falls back to a
                // track unlock.
                if(CanUnlockBonusCar()){
                    PlayerPrefs.SetInt(CONST.KEY_SHOW_CONGRATS+_diffLevel,1);
                    _unlockManager.UnlockItem(UnlockKey.Unlock_Car7,_diffLevel);
                    PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.UnlockedBonusCar,this.gameObject,"OnPopUpDoneForGameEnd",PopUpTitleId.PopUp_Title_Unlocked);
                }else{
                    UnlockTrack();
                }
            }else if(unlockStep == 3){
                unlockStep++;
                PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitScore,this.gameObject,"OnPopUpLeaderBoard",PopUpTitleId.PopUp_Title_LeaderBoard);
            }
            
        }else if((_raceTotal >= CONST.SILVER_CUP_PTS) || (_raceTotal >= CONST.BRONZE_CUP_PTS)){	// Unlock Track
            
            // Step 0 shows the third-place message below the silver threshold and the second-place
            // message otherwise.
            if((unlockStep == 0)){
                unlockStep++;
                if(_raceTotal < CONST.SILVER_CUP_PTS){
                    PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.ThirdPlace,this.gameObject,"OnPopUpDone",PopUpTitleId.PopUp_Title_Position);
                }else{
                    PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.SecondPlace,this.gameObject,"OnPopUpDone",PopUpTitleId.PopUp_Title_Position);
                }
            }else if(unlockStep == 1){
                unlockStep++;
                // In the lite build on track 2, UnlockTrack shows no popup and calls UnlockItems
                // at once. The extra increment makes that call land on step 3, which this branch
                // ignores, so the offer shown here is the only one.
                if(_trackName == CONST.TRACK2 && !CONST.IS_FULL_VERSION){
                    unlockStep++;
                    UnlockTrack();
                    PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitScore,this.gameObject,"OnPopUpLeaderBoard",PopUpTitleId.PopUp_Title_LeaderBoard);
                }else{
                    UnlockTrack();
                }
            }else if(unlockStep == 2){
                unlockStep++;
                PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitScore,this.gameObject,"OnPopUpLeaderBoard",PopUpTitleId.PopUp_Title_LeaderBoard);
            }
            
        }else{
                
            // Below every cup threshold: finish type 0 offers a retry only in drift mode (practice
            // gets no popup), any other value offers a retry with the position-fail message.
            int raceComplete = PlayerPrefs.GetInt(CONST.KEY_RACE_FINISH_TYPE,0);
            
            if(raceComplete == 0){
                if(_driftType == CONST.DRIFT_TYPE1 )
                    PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.RaceNotFinished,this.gameObject,"OnPopUpTryAgain",PopUpTitleId.PopUp_Title_Position);
            }else{
                PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.PositionFail,this.gameObject,"OnPopUpTryAgain",PopUpTitleId.PopUp_Title_Position);
            }
        }
    }
    
    /// <summary>
    /// True only when the "_1" flag that UnlockCar writes exists for all five tracks at this
    /// difficulty and car 7 is still locked. The key for level 2 is the track name followed by
    /// "2_1".
    /// </summary>
    bool CanUnlockBonusCar(){
        if(PlayerPrefs.GetInt(CONST.TRACK1+_diffLevel+"_1",0)==1
        && PlayerPrefs.GetInt(CONST.TRACK2+_diffLevel+"_1",0)==1
        && PlayerPrefs.GetInt(CONST.TRACK3+_diffLevel+"_1",0)==1
        && PlayerPrefs.GetInt(CONST.TRACK4+_diffLevel+"_1",0)==1
        && PlayerPrefs.GetInt(CONST.TRACK5+_diffLevel+"_1",0)==1
        && _unlockManager.IsLocked(UnlockKey.Unlock_Car7,_diffLevel)){
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Holds only in the lite build, after track 1's car flag is set and car 2 is unlocked while
    /// car 3 is still locked.
    /// </summary>
    bool IsLiteGameOver(){        
               
        if( PlayerPrefs.GetInt(CONST.TRACK1+_diffLevel+"_1",0) == 1
            && !_unlockManager.IsLocked(UnlockKey.Unlock_Car2,_diffLevel)
            && _unlockManager.IsLocked(UnlockKey.Unlock_Car3,_diffLevel)
            && !CONST.IS_FULL_VERSION ){
            return true;
        }
        return false;
    }
   
   /// <summary>
   /// Each track maps to one car, and tracks 3 to 5 count only in the full version. Unlocking also
   /// writes the track's "_1" flag used by CanUnlockBonusCar. With nothing unlocked, UnlockItems is
   /// called directly and moves to the next step without a popup.
   /// </summary>
   void UnlockCar(){
        bool unlockedCar = false;
        if(_trackName == CONST.TRACK1 && _unlockManager.IsLocked(UnlockKey.Unlock_Car2, _diffLevel)){ 
				unlockedCar = true;
            _unlockManager.UnlockItem(UnlockKey.Unlock_Car2,_diffLevel);
            PlayerPrefs.SetInt(CONST.TRACK1+_diffLevel+"_1",1); 
		} 

		if(_trackName == CONST.TRACK2 && _unlockManager.IsLocked(UnlockKey.Unlock_Car3, _diffLevel)){
				unlockedCar = true;
            _unlockManager.UnlockItem(UnlockKey.Unlock_Car3,_diffLevel);
            PlayerPrefs.SetInt(CONST.TRACK2+_diffLevel+"_1",1); 
		}

		if(CONST.IS_FULL_VERSION && _trackName == CONST.TRACK3 && _unlockManager.IsLocked(UnlockKey.Unlock_Car4, _diffLevel)){ 
				unlockedCar = true;
            _unlockManager.UnlockItem(UnlockKey.Unlock_Car4,_diffLevel);
            PlayerPrefs.SetInt(CONST.TRACK3+_diffLevel+"_1",1); 
		}

		if(CONST.IS_FULL_VERSION && _trackName == CONST.TRACK4 && _unlockManager.IsLocked(UnlockKey.Unlock_Car5, _diffLevel)){ 
				unlockedCar = true;
            _unlockManager.UnlockItem(UnlockKey.Unlock_Car5,_diffLevel);
            PlayerPrefs.SetInt(CONST.TRACK4+_diffLevel+"_1",1); 
		}

		if(CONST.IS_FULL_VERSION && _trackName == CONST.TRACK5 && _unlockManager.IsLocked(UnlockKey.Unlock_Car6, _diffLevel)){ 
				unlockedCar = true;
            _unlockManager.UnlockItem(UnlockKey.Unlock_Car6,_diffLevel);
            PlayerPrefs.SetInt(CONST.TRACK5+_diffLevel+"_1",1); 
		}
        
        if(unlockedCar){
           PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.UnlockedCar,this.gameObject,"OnPopUpDone",PopUpTitleId.PopUp_Title_Unlocked);
        }else{
            UnlockItems();
        }
    }
    
    /// <summary>
    /// Winning on a track unlocks the next one and records its index under KEY_UNLOCKED_TRACK;
    /// track 5 has no next track. In the lite build track 2 still unlocks track 3 in the manager
    /// but sets no flag and shows no popup.
    /// </summary>
    void UnlockTrack(){
        bool unlockedTrack = false;
		
		if(_trackName == CONST.TRACK1 && _unlockManager.IsLocked(UnlockKey.Unlock_Track2, _diffLevel)){ 
			unlockedTrack = true;
            PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK,1);
            _unlockManager.UnlockItem(UnlockKey.Unlock_Track2, _diffLevel);
		} 

		if(_trackName == CONST.TRACK2 && _unlockManager.IsLocked(UnlockKey.Unlock_Track3, _diffLevel)){ 
			if(CONST.IS_FULL_VERSION){
				unlockedTrack = true;
				PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK,2);
			}
            _unlockManager.UnlockItem(UnlockKey.Unlock_Track3, _diffLevel);			
		}

		if(CONST.IS_FULL_VERSION && _trackName == CONST.TRACK3 && _unlockManager.IsLocked(UnlockKey.Unlock_Track4, _diffLevel)){ 
			unlockedTrack = true;
            PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK,3);
            _unlockManager.UnlockItem(UnlockKey.Unlock_Track4, _diffLevel);
		}

		if(CONST.IS_FULL_VERSION && _trackName == CONST.TRACK4 && _unlockManager.IsLocked(UnlockKey.Unlock_Track5, _diffLevel)){ 
			unlockedTrack = true;
            PlayerPrefs.SetInt(CONST.KEY_UNLOCKED_TRACK,4);
            _unlockManager.UnlockItem(UnlockKey.Unlock_Track5, _diffLevel);
		}
        
        if(unlockedTrack){
           PopUpManager.GetInstance().ShowInfoPopUp(PopUpBodyText.UnlockedTrack,this.gameObject,"OnPopUpDone",PopUpTitleId.PopUp_Title_Unlocked);
        }else{
            UnlockItems();
        }
    }
    
	/// <summary>
	/// The three navigation handlers share the same guard: while locked they only play the locked
	/// sound.
	/// </summary>
	void OnBackButtonTouch() {
        if(_buttonLocked) {
            PlaySoundById(UISound.LOCKED_SOUND); return;
        }
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));		
    }
	
    void OnContinueButtonTouch() {
        if(_buttonLocked) {
            PlaySoundById(UISound.LOCKED_SOUND); return;
        }
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.TRACK_SELECTION));	
    }
    
    void OnLeaderBoardButtonTouch () {
        if(_buttonLocked) {
            PlaySoundById(UISound.LOCKED_SOUND); return;
        }
		PlaySoundById(UISound.SELECT_SOUND);
		StartCoroutine(LoadLevelByName(CONST.LEADER_BOARD));		
    }
    
    /// <summary>
    /// Both info-popup callbacks just continue the sequence; after the bonus car, unlockStep is
    /// already 3, so the next call shows the leaderboard offer.
    /// </summary>
    void OnPopUpDone(PopUpResponse pType){
        print(pType);
        UnlockItems();
    }
    
    void OnPopUpDoneForGameEnd(PopUpResponse pType){
        print(pType);
        UnlockItems();
    }
    
    /// <summary>
    /// Yes stops the music, sets the "_stop_music" pref and reloads the scene name saved under
    /// KEY_LOADED_TRACK. No offers the leaderboard only when the finish type is nonzero.
    /// </summary>
    void OnPopUpTryAgain(PopUpResponse pType){
        print(pType);
        if(pType == PopUpResponse.Ok_Yes){
            PlayerPrefs.SetInt("_stop_music",1);
            UIMusicController.GetInstance().StopAudio();
            string sceneName = PlayerPrefs.GetString(CONST.KEY_LOADED_TRACK);
            StartCoroutine(LoadLevelByName(sceneName));
        }else{
            int raceFinish = PlayerPrefs.GetInt(CONST.KEY_RACE_FINISH_TYPE,0);
            if(raceFinish != 0){
                PopUpManager.GetInstance().ShowYesNoPopUp(PopUpBodyText.SubmitScore,this.gameObject,"OnPopUpLeaderBoard",PopUpTitleId.PopUp_Title_LeaderBoard);
            }
        }        
    }
    
    /// <summary>
    /// Yes requests the keyboard through FixedUpdate. No goes to the congrats page only if this
    /// difficulty's congrats flag was set during unlocking, otherwise the screen stays.
    /// </summary>
    void OnPopUpLeaderBoard(PopUpResponse pType){
        print(pType);
        if(pType == PopUpResponse.Ok_Yes){
            openKeyBoard = true;
        }else{
            if(PlayerPrefs.GetInt(CONST.KEY_SHOW_CONGRATS+_diffLevel,0)==1){
                StartCoroutine(LoadLevelByName(CONST.CONGRATS_PAGE));
            }
        }
    }
	
	/// <summary>
	/// Hides the leaderboard popup again and requests a fresh keyboard so the name can be retyped.
	/// </summary>
	void OnEdit(){
		Debug.Log("OnEdit");
		PlaySoundById(UISound.SELECT_SOUND);
		leaderBoardPopUp.BroadcastMessage("Hide",true, SendMessageOptions.DontRequireReceiver);
		openKeyBoard = true;
	}
	
	void OnSubmit(){
        
		PlaySoundById(UISound.SELECT_SOUND);
        // The submit flag is set before loading the leaderboard; Start clears it again on the next
        // visit to this screen.
        PlayerPrefs.SetInt(CONST.KEY_SUBMIT_SCORE,1);
		StartCoroutine(LoadLevelByName(CONST.LEADER_BOARD));
	}
	
	
    /// <summary>
    /// In the lite build, leaving this screen hides the current ad and brings back the main ad.
    /// </summary>
    void OnDisable(){
        if(!CONST.IS_FULL_VERSION){
            RRAndroidAdController.Instance.HideAd();
            RRAndroidAdController.Instance.ShowMainAd();
        }
    }
}
