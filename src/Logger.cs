/*
 * Keeps a single persistent instance; each LogInfo appends a line to a growing string shown in the
 * GUIText, and later copies destroy themselves.
 */
using UnityEngine;

public class Logger : MonoBehaviour {
	private static Logger instance = null;
	
	private string logString = string.Empty;
	
	public void Awake() {
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
	
	public static Logger GetInstance() {
		return instance;
	}
	
	public void LogInfo(string info) {
		logString += info + "\n";
		guiText.text = logString;
	}
	
	public void ClearLog() {
		logString = string.Empty;
		guiText.text = logString;
	}
}
