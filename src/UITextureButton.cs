using UnityEngine;

/// <summary>
/// A button drawn by the GUITexture on its object: shows touchedImage while pressed and sends
/// OnTouch to its object when the touch ends on it.
/// </summary>
public class UITextureButton : MonoBehaviour
{
	public Texture2D normalImage;
	public Texture2D touchedImage;

	private bool pressed = false;

	void Update()
	{
		for (int i = 0; i < iPhoneInput.touches.Length; i++) {
			iPhoneTouch touch = iPhoneInput.touches[i];
			if (!guiTexture.pixelInset.Contains(touch.position)) {
				continue;
			}

			if (touch.phase == iPhoneTouchPhase.Began) {
				pressed = true;
			} else if (touch.phase == iPhoneTouchPhase.Ended && pressed) {
				pressed = false;
				SendMessage("OnTouch");
			} else if (touch.phase == iPhoneTouchPhase.Canceled) {
				pressed = false;
			}
		}

		guiTexture.texture = pressed ? touchedImage : normalImage;
	}
}
