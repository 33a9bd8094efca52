/*
 * Switches the device to landscape-left orientation when it starts; Update does nothing.
 */
using UnityEngine;

public class Horizontal : MonoBehaviour {
	
	private void Start() {
     	iPhoneSettings.screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
	}
	
	private void Update() {
	}
	
}
