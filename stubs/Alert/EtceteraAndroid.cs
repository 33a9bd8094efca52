// Stand-in for the native alert plug-in: prints the alert; the host answers it by raising
// EtceteraAndroidManager.alertButtonClickedEvent with the pressed label.
using System;
using UnityEngine;

public static class EtceteraAndroidManager
{
	public static Action<string> alertButtonClickedEvent;
}

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("Alert: " + title.Trim('\t') + " - " + message.Trim('\t') + " [" + positiveButton + "] [" + negativeButton + "]");
	}
}
