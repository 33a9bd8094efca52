// Stand-in for the GUI plug-in's text label: keeps its text and hidden flag.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	private string text = "";
	private bool hidden = false;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void Hide(bool tf) { hidden = tf; }

	public bool IsHidden() { return hidden; }
}
