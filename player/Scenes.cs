/*
 * Builds each scene in code. Boot sets an 800x480 screen, registers Build as Engine.SceneBuilder,
 * creates the managers that persist across scenes inside Engine.Build, then loads the main menu.
 * Build gives every scene a MainCamera-tagged camera with a GUILayer, then adds the objects for
 * the scene whose name matches. Names starting with 'track_' get the race setup from BuildRace,
 * and any other name gets only the camera.
 */
using UnityEngine;

// The scene table: builds each scene's objects as the engine would load them from the scene
// file. Boot builds the objects that the first scene holds and that stay across scenes.
public static class Scenes
{
	public const string SHOP_FEATURES = "shop_features";

	public static void Boot()
	{
		Screen.width = 800;
		Screen.height = 480;
		Engine.SceneBuilder = Build;
		Engine.Build(delegate {
			GameObject ui = new GameObject("UIManager");
			UIManager uiManager = ui.AddComponent<UIManager>();
			ui.AddComponent<DonotDestroy>();
			GameObject uiCamera = new GameObject("UICamera");
			uiCamera.transform.parent = ui.transform;
			Camera camera = uiCamera.AddComponent<Camera>();
			// This is half the screen height, 240, so one world unit is one pixel on the UI
			// camera.
			camera.orthographicSize = Screen.height / 2;
			uiManager.uiCameras = new Camera[] { camera };

			new GameObject("UnlockManager").AddComponent<UnlockManager>();
			new GameObject("UISoundController").AddComponent<UISoundController>();
			new GameObject("UIMusicController").AddComponent<UIMusicController>();
			new GameObject("PopUpManager").AddComponent<PopUpManager>();
			GameObject logger = new GameObject("Logger");
			logger.AddComponent<GUIText>();
			logger.AddComponent<Logger>();
			new GameObject("Horizontal").AddComponent<Horizontal>();
		});
		Application.LoadLevel(CONST.MAIN_MENU);
	}

	public static void Build(string scene)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<GUILayer>();

		if (scene == CONST.MAIN_MENU) {
			new GameObject("MainMenu").AddComponent<MainMenuController>();
		} else if (scene == CONST.TRACK_SELECTION) {
			new GameObject("TrackSelection").AddComponent<TrackSelectionController>();
		} else if (scene == CONST.DMC_SHOP) {
			new GameObject("Shop").AddComponent<ShopController>();
		} else if (scene == SHOP_FEATURES) {
			GameObject canvas = new GameObject("FEATURES_CANVAS");
			// The texture covers the whole screen, so a touch anywhere falls inside the button's
			// inset.
			canvas.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, Screen.width, Screen.height);
			UITextureButton button = canvas.AddComponent<UITextureButton>();
			canvas.AddComponent<ShopFeatureController>().canvBtn = button;
		} else if (scene == CONST.RACE_RESULT) {
			// The popup is instantiated from its prefab before the results controller that
			// receives it is added.
			GameObject popUp = (GameObject)Object.Instantiate(Resources.Load("Prefabs/UI/LEADERBOARD_POPUP"));
			new GameObject("RaceResults").AddComponent<RaceResultsController>().leaderBoardPopUp = popUp;
		} else if (scene.StartsWith("track_")) {
			BuildRace();
		}
	}

	static void BuildRace()
	{
		// Renamed from the '(Clone)' name Unity gives instances.
		Object.Instantiate(Resources.Load("Prefabs/Tracks/TRACK")).name = "environment";
		new GameObject("GameController").AddComponent<GameController>();

		GameObject pauseMenu = (GameObject)Object.Instantiate(Resources.Load("Prefabs/UI/PAUSE_MENU"));
		pauseMenu.AddComponent<PauseMenuController>();

		GameObject hud = new GameObject("HUD");
		SpriteUI spriteUI = hud.AddComponent<SpriteUI>();
		hud.AddComponent<inGameDriveUIManager>().DefaultSpriteUI = spriteUI;
		new GameObject("CinematicBars").AddComponent<Cinematic>();
		GameObject fps = new GameObject("FPS");
		fps.AddComponent<GUIText>();
		fps.AddComponent<HUDFPS>();

		// The player car is an empty object carrying only the 'player' tag.
		GameObject car = new GameObject("car");
		car.tag = "player";
		new GameObject("ReplayCamera").AddComponent<ReplayCameraController>();
	}
}
