// Stand-in for the GUI plug-in's button: a tap (UIManager.Tap) calls methodToInvoke on
// scriptWithMethodToInvoke; colour, hidden flag and control state are only kept.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public Vector3 touchScaleFactor = new Vector3(1f, 1f, 1f);
	public Color color = Color.white;
	public CONTROL_STATE controlState = CONTROL_STATE.NORMAL;
	private bool hidden = false;

	public void SetColor(Color c) { color = c; }

	public void Hide(bool tf) { hidden = tf; }

	public bool IsHidden() { return hidden; }

	public void SetControlState(CONTROL_STATE s) { controlState = s; }
}
