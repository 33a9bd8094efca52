// Stand-in for the GUI plug-in's manager: the UI cameras, input locking, and Tap, the host's
// way to press a UIButton (stand-in API).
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

	// Calls the button's method at once, unless input is locked or the button is hidden.
	public void Tap(UIButton button)
	{
		if (inputLocked) {
			Debug.Log("UIManager: input locked, tap on " + button.name + " ignored");
			return;
		}
		if (button.IsHidden()) {
			Debug.Log("UIManager: " + button.name + " is hidden, tap ignored");
			return;
		}
		MonoBehaviour target = button.scriptWithMethodToInvoke;
		if (target == null || string.IsNullOrEmpty(button.methodToInvoke)) {
			Debug.Log("UIManager: " + button.name + " has no method to invoke");
			return;
		}
		Engine.Call(target, button.methodToInvoke, null, true);
	}
}
