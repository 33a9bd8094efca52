using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the menu screens: sounds, scene changes and the loading screen.
/// </summary>
public class UIController : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	protected void PlaySoundById(UISound id)
	{
		UISoundController.GetInstance().PlaySoundById(id);
	}

	public IEnumerator LoadLevelByName(string sceneName)
	{
		// The scene being left is kept so screens can go back to it.
		PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);

		// show the loading screen
		PlayerPrefs.SetInt("_hide_loading", 0);
		Debug.Log("Loading " + sceneName + "...");

		yield return null;

		Application.LoadLevel(sceneName);
	}

	void HideLoadingScreen()
	{
		PlayerPrefs.SetInt("_hide_loading", 1);
	}
}
