// Stand-in for the licence-check plug-in: there is no licence server, so every check is refused
// and CheckLVL.licenseCheckedSuccessfulEvent is never raised.
using System;
using UnityEngine;

public static class CheckLVL
{
	public static Action<string> licenseCheckedSuccessfulEvent;
}

public static class LicenseChecker
{
	public static void StartChecking()
	{
		Debug.Log("LicenseChecker: licence check refused");
	}
}
