// Stand-in for the GUI plug-in's manager: the UI cameras, input locking, and Tap, the host's
// way to press a UIButton (stand-in API).
using System;
using System.Reflection;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static UIManager instance = null;

	public Camera[] uiCameras = new Camera[0];
	private bool inputLocked = false;

	void Awake()
	{
		// The first UIManager wins.
		if (instance == null)
			instance = this;
	}

	public void LockInput() { inputLocked = true; }

	public void UnlockInput() { inputLocked = false; }

	// Calls the button's method at once; returns whether the tap reached the button.
	public bool Tap(UIButton button)
	{
		if (inputLocked) {
			Debug.Log("UIManager: input locked, tap on " + button.name + " ignored");
			return false;
		}
		if (button.IsHidden()) {
			Debug.Log("UIManager: " + button.name + " is hidden, tap ignored");
			return false;
		}
		MonoBehaviour target = button.scriptWithMethodToInvoke;
		if (target == null || string.IsNullOrEmpty(button.methodToInvoke)) {
			Debug.Log("UIManager: " + button.name + " has no method to invoke");
			return true;
		}
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(button.methodToInvoke,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
				null, Type.EmptyTypes, null);
			if (m != null) {
				m.Invoke(target, null);
				return true;
			}
		}
		Debug.LogError("UIManager: " + target.GetType().Name + " has no method " + button.methodToInvoke);
		return true;
	}
}
