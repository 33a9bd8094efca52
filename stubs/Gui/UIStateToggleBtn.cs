// Stand-in for the GUI plug-in's toggle button: keeps its state name, enabled flag and hidden flag.
using UnityEngine;

public class UIStateToggleBtn : MonoBehaviour
{
	public bool controlIsEnabled = true;
	public string StateName = "";
	private bool hidden = false;

	public void SetToggleState(string stateName) { StateName = stateName; }

	public void Hide(bool tf) { hidden = tf; }

	public bool IsHidden() { return hidden; }
}
