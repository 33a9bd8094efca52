/*
 * Sets up a race scene and collects its state. Awake stores this object as the static instance
 * returned by GetInstance, adds a LevelParser to the same object and has it set up the level named
 * after the loaded scene, then its checkpoints. The Add methods append to four public lists,
 * CleanUpLevel empties them and destroys the parser, and SaveComboData writes the race figures to
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Race scene controller: parses the level on wake and keeps the points the parser finds.
/// </summary>
public class GameController : MonoBehaviour
{
	private static GameController instance;

	public ArrayList IntroPointList = new ArrayList();
	public ArrayList ReplayPointList = new ArrayList();
	public ArrayList LapPointList = new ArrayList();
	public ArrayList SpawnPointList = new ArrayList();

	public GameObject PlayerStartGO;
	public GameObject lapGo;

	// Filled by the car scripts during the race.
	public float bestCombo;
	public float topSpeed;

	private float raceStartTime;
	private LevelParser parser;

	void Awake()
	{
		// Set before parsing, so GetInstance already returns this controller while the parser
		// runs.
		instance = this;

		parser = gameObject.AddComponent<LevelParser>();
		parser.setupLevel(this, Application.loadedLevelName);
		parser.setupCheckpoints();
	}

	void Start()
	{
		raceStartTime = Time.time;
	}

	public static GameController GetInstance()
	{
		return instance;
	}

	public void AddIntroPoint(GameObject go)
	{
		IntroPointList.Add(go);
	}

	public void AddReplayPoint(GameObject go)
	{
		ReplayPointList.Add(go);
	}

	public void AddLapPoint(GameObject go)
	{
		LapPointList.Add(go);
	}

	public void AddSpawnPoint(GameObject go)
	{
		SpawnPointList.Add(go);
	}

	public void CleanUpLevel()
	{
		IntroPointList.Clear();
		ReplayPointList.Clear();
		LapPointList.Clear();
		SpawnPointList.Clear();

		PlayerStartGO = null;
		lapGo = null;

		Destroy(parser);
		parser = null;
	}

	public void SaveComboData()
	{
		PlayerPrefs.SetFloat(CONST.KEY_RACE_BEST_COMBO, bestCombo);
		// Top speed is truncated to an int: 87.9 is saved as 87.
		PlayerPrefs.SetInt(CONST.KEY_RACE_TOP_SPEED, (int)topSpeed);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_START_TIME, raceStartTime);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_END_TIME, Time.time);
	}

	/// <summary>
	/// Received by message; whatever time scale was set for the pause is replaced by 1.
	/// </summary>
	void OnGameResume(GameEvent gameEvent)
	{
		// back to the running time scale
		Time.timeScale = 1.0f;
	}
}
