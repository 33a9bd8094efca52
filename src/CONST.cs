/*
 * Holds the game's fixed settings and shared globals. Scene, track and drift-type names, in-app
 * product ids, store links and PlayerPrefs keys are constants, while a few static fields are read
 * and written at run time. InitProperty copies the three cup thresholds for a difficulty and track
 * out of a private table, and InitCameraProperty stores the camera level; until they run, these
 * fields read 0. The full-version flag can be set only from inside the class, through
 * MarkFullVersion.
 */
using UnityEngine;

/// <summary>
/// Game settings, scene names, product ids and the keys of the stored preferences.
/// </summary>
public class CONST
{
	public enum AndroidMarket { GooglePlay, Amazon }

	// Size the UI was laid out for; floats so screen ratios are not integer divisions.
	public const float BASE_WIDTH = 480f;
	public const float BASE_HEIGHT = 320f;

	public const UIType GAME_UI = UIType.UIAndroid;
	public const AndroidMarket TARGET_MARKET = AndroidMarket.GooglePlay;
	/// <summary>
	/// Static, not const, so the device class can be changed at run time.
	/// </summary>
	public static DeviceClass DEVICE_CLASS = DeviceClass.MediumDevice;

	// Set only by the bought full-version upgrade.
	public static bool IS_FULL_VERSION { get; private set; }

	/// <summary>
	/// Nothing sets the flag back to false; once set, it stays on until the process ends.
	/// </summary>
	public static void MarkFullVersion()
	{
		IS_FULL_VERSION = true;
	}

	public const bool ENABLE_LVL_CHECKING = true;
	public const bool RESTORATION_ENABLED = true;
	/// <summary>
	/// CHEAT_VALUE is a compile-time 0, while IS_BILLING_SUPPORTED starts false and, being a static
	/// field, can change at run time.
	/// </summary>
	public const int CHEAT_VALUE = 0;
	public static bool IS_BILLING_SUPPORTED = false;

	// Drift types; view names are built from them, e.g. "CAREER_BEGINNER".
	public const string DRIFT_TYPE1 = "CAREER";
	public const string DRIFT_TYPE2 = "PRACTICE";
	public const string DEFAULT_DRIFT_TYPE = DRIFT_TYPE1;

	public const string TRACK1 = "BEGINNER";
	public const string TRACK2 = "AMATEUR";
	public const string TRACK3 = "PRO";
	public const string TRACK4 = "EXPERT";
	public const string TRACK5 = "MASTER";
	public const string TRACK6 = "ENDURANCE";
	public const string TRACK7 = "AMERICAN";
	public const string TRACK8 = "JAPAN";
	public const string DEFAULT_TRACK = TRACK1;

	// Scene names
	public const string MAIN_MENU = "main_menu";
	public const string CAR_SELECTION = "car_selection";
	public const string TRACK_SELECTION = "track_selection";
	public const string OPTIONS = "options";
	public const string BONUS = "bonus";
	public const string LEADER_BOARD = "leader_board";
	public const string DMC_SHOP = "shop";
	public const string UPGRADE = "upgrade";
	public const string RACE_RESULT = "race_results";
	public const string CONGRATS_PAGE = "congratulations";

	/// <summary>
	/// Mutable globals: NEXT_PAGE starts null and APP_RUN_COUNT starts at 0.
	/// </summary>
	public static string NEXT_PAGE;
	public static int APP_RUN_COUNT;
	public const int SHOW_POP_UP_AFTER = 3;

	// In-app products
	public const string BUNDLE1 = "bundle_endurance";
	public const string BUNDLE2 = "bundle_ultimate";
	public const string BUNDLE3 = "full_upgrade";
	public const string PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	// Store pages
	public const string RR_PANEL_URL_GOOGLE = "market://search?q=pub:YOUR_PUBLISHER_NAME";
	public const string RR_PANEL_URL_AMAZON = "amzn://apps/android?showAll=1&p=YOUR_PACKAGE_NAME";
	public const string DMC2_GOOGLE_URL = "market://details?id=YOUR_SEQUEL_PACKAGE";
	public const string DMC2_AMAZON_URL = "amzn://apps/android?p=YOUR_SEQUEL_PACKAGE";

	// Preference keys
	public const string KEY_APP_INSTALL = "key_app_install";
	/// <summary>
	/// PlayerPrefs stores these string values, not the constant names (which spell BUNDEL), so
	/// changing a value loses data saved under the old one.
	/// </summary>
	public const string KEY_BUNDEL_ID = "key_bundle_id";
	public const string KEY_BUNDEL_I = "key_bundle_1";
	public const string KEY_BUNDEL_II = "key_bundle_2";
	public const string KEY_CAMERA_LEVEL = "key_camera_level";
	public const string KEY_CAMERA_STABILIZER_STATE = "key_camera_stabilizer_state";
	public const string KEY_CAREER_TOTAL = "key_career_total";
	public const string KEY_CROWD_SOUND_STATE = "key_crowd_sound_state";
	public const string KEY_DIFFICULTY_LEVEL = "key_difficulty_level";
	public const string KEY_DRIFT_TYPE = "key_drift_type";
	public const string KEY_GAS_SOURCE = "key_gas_source";
	public const string KEY_LAST_SELECTED_CAR = "key_last_selected_car";
	public const string KEY_LAST_SELECTED_COLOR = "key_last_selected_color";
	public const string KEY_LAST_SELECTED_TRACK = "key_last_selected_track";
	public const string KEY_LEADER_BOARD_TYPE = "key_leader_board_type";
	public const string KEY_LOADED_TRACK = "key_loaded_track";
	public const string KEY_MUSIC_LIBRARY_USE = "key_music_library_use";
	public const string KEY_MUSIC_VOLUME_LEVEL = "key_music_volume_level";
	public const string KEY_PLAYER_NAME = "key_player_name";
	public const string KEY_PREV_SCENE = "key_prev_scene";
	public const string KEY_RACE_BEST_COMBO = "key_race_best_combo";
	public const string KEY_RACE_END_TIME = "key_race_end_time";
	public const string KEY_RACE_FINISH_TYPE = "key_race_finish_type";
	public const string KEY_RACE_SCORE = "key_race_score";
	public const string KEY_RACE_START_TIME = "key_race_start_time";
	public const string KEY_RACE_TIME_LEFT = "key_race_time_left";
	public const string KEY_RACE_TOP_SPEED = "key_race_top_speed";
	public const string KEY_RESTORATION = "key_restoration";
	public const string KEY_SFX_VOLUME_LEVEL = "key_sfx_volume_level";
	public const string KEY_SHOW_CONGRATS = "key_show_congrats";
	public const string KEY_SHOW_TUTORIAL = "key_show_tutorial";
	public const string KEY_STEERING_SENSITIVITY = "key_steering_sensitivity";
	public const string KEY_SUBMIT_SCORE = "key_submit_score";
	public const string KEY_TRACK_INDEX = "key_track_index";
	public const string KEY_TRACK_NAME = "key_track_name";
	public const string KEY_UNLOCKED_TRACK = "key_unlocked_track";

	// Points needed for each cup on the selected track and difficulty (set by InitProperty).
	public static int GOLDEN_CUP_PTS;
	public static int SILVER_CUP_PTS;
	public static int BRONZE_CUP_PTS;

	public static int CAMERA_LEVEL;

	// Cup points per difficulty (0..2) and track (0..7): { golden, silver, bronze }.
	private static int[,,] CUP_PTS_TABLE = new int[3, 8, 3] {
		{ {20000, 15000, 10000}, {25000, 19000, 13000}, {30000, 23000, 16000}, {35000, 27000, 19000},
		  {40000, 31000, 22000}, {45000, 35000, 25000}, {50000, 39000, 28000}, {55000, 43000, 31000} },
		{ {30000, 23000, 16000}, {35000, 27000, 19000}, {40000, 31000, 22000}, {45000, 35000, 25000},
		  {50000, 39000, 28000}, {55000, 43000, 31000}, {60000, 47000, 34000}, {65000, 51000, 37000} },
		{ {40000, 31000, 22000}, {45000, 35000, 25000}, {50000, 39000, 28000}, {55000, 43000, 31000},
		  {60000, 47000, 34000}, {65000, 51000, 37000}, {70000, 55000, 40000}, {75000, 59000, 43000} }
	};

	/// <summary>
	/// Reads entry [diffLevel, trackIndex, 0..2]; for example, InitProperty(1, 2) gives 40000,
	/// 31000 and 22000. Each track step adds 5000, 4000 and 3000, and each difficulty repeats the
	/// lower difficulty two tracks on, so [1, 0] matches [0, 2]. diffLevel must be 0..2 and
	/// trackIndex 0..7, otherwise an IndexOutOfRangeException is thrown.
	/// </summary>
	public static void InitProperty(int diffLevel, int trackIndex)
	{
		GOLDEN_CUP_PTS = CUP_PTS_TABLE[diffLevel, trackIndex, 0];
		SILVER_CUP_PTS = CUP_PTS_TABLE[diffLevel, trackIndex, 1];
		BRONZE_CUP_PTS = CUP_PTS_TABLE[diffLevel, trackIndex, 2];
	}

	/// <summary>
	/// Only stores the level; nothing else in this class reads CAMERA_LEVEL.
	/// </summary>
	public static void InitCameraProperty(int level)
	{
		CAMERA_LEVEL = level;
	}
}
