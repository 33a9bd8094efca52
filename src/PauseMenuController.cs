/*
 * Hooks the pause menu's four buttons to handlers by name and carries out each choice. Main menu,
 * exit and restart clean up the level, restore normal time, flag and stop the music and play the
 * select sound before loading a scene by coroutine. Resume only plays the sound and notifies the
 * GameController.
 */
using UnityEngine;

public class PauseMenuController : UIController {
	private UIButton[] btnList = new UIButton[4];

	public override void Start() {
		base.Start();
		
		// Get Buttons
		GameObject btnGO = null;
		// Each button must exist under PM_BUTTONS, or FindChildByName returns null and the
		// following GetComponent fails.
		GameObject btnsGO = GameUtil.FindChildByName(this.gameObject, "PM_BUTTONS");
		
		btnGO = GameUtil.FindChildByName(btnsGO, "BUTTON_MAINMENU");				
		btnList[0] = btnGO.GetComponent<UIButton>();
		btnList[0].scriptWithMethodToInvoke = this;
		btnList[0].methodToInvoke = "OnMainMenu";

		btnGO = GameUtil.FindChildByName(btnsGO, "BUTTON_EXIT");				
		btnList[1] = btnGO.GetComponent<UIButton>();
		btnList[1].scriptWithMethodToInvoke = this;
		btnList[1].methodToInvoke = "OnExitRace";
		
		btnGO = GameUtil.FindChildByName(btnsGO, "BUTTON_RESTART");				
		btnList[2] = btnGO.GetComponent<UIButton>();
		btnList[2].scriptWithMethodToInvoke = this;
		btnList[2].methodToInvoke = "OnRestart";
		
		btnGO = GameUtil.FindChildByName(btnsGO, "BUTTON_RESUME");				
		btnList[3] = btnGO.GetComponent<UIButton>();
		btnList[3].scriptWithMethodToInvoke = this;
		btnList[3].methodToInvoke = "OnResume";
	}
	
	public void OnMainMenu() {	
		GameController.GetInstance().CleanUpLevel();
		
		// Time.timeScale persists across scene loads, so it is reset to normal speed before
		// leaving.
		Time.timeScale = 1.0f;
		
		PlayerPrefs.SetInt("_stop_music", 1);
		UIMusicController.GetInstance().StopAudio();
		PlaySoundById(UISound.SELECT_SOUND);
		
		// Builds that are not the full version detour through the upgrade scene, with
		// CONST.NEXT_PAGE naming the scene to reach afterward.
		if (CONST.IS_FULL_VERSION) {
			StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
		} else {
			CONST.NEXT_PAGE = CONST.MAIN_MENU;
			StartCoroutine(LoadLevelByName(CONST.UPGRADE));	
		}
    }

	public void OnExitRace() {		
		GameController.GetInstance().CleanUpLevel();
		
		Time.timeScale = 1.0f;
		
		string driftType = PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);

		PlayerPrefs.SetInt("_stop_music", 1);
		UIMusicController.GetInstance().StopAudio();
		PlaySoundById(UISound.SELECT_SOUND);
		
		// Only DRIFT_TYPE1 returns to track selection; every other drift type saves combo data and
		// shows race results.
		if (driftType == CONST.DRIFT_TYPE1) {
			if (CONST.IS_FULL_VERSION) {
				StartCoroutine(LoadLevelByName(CONST.TRACK_SELECTION));
			} else {
				CONST.NEXT_PAGE = CONST.TRACK_SELECTION;
				StartCoroutine(LoadLevelByName(CONST.UPGRADE));	
			}
		} else {
			GameController.GetInstance().SaveComboData();
			StartCoroutine(LoadLevelByName(CONST.RACE_RESULT));
		}
	}

	public void OnRestart() {
		GameController.GetInstance().CleanUpLevel();
		
		Time.timeScale = 1.0f;
		
		PlayerPrefs.SetInt("_stop_music", 1);
		UIMusicController.GetInstance().StopAudio();
		PlaySoundById(UISound.SELECT_SOUND);
		
		string levelName = PlayerPrefs.GetString(CONST.KEY_LOADED_TRACK);
		
		StartCoroutine(LoadLevelByName(levelName));
	}
	
	public void OnResume() {	
		PlaySoundById(UISound.SELECT_SOUND);
		GameController gameController = GameController.GetInstance();
		gameController.SendMessage("OnGameResume", new GameEvent(GameEvent.RESUME_GAME));		
	}
}
