// Stand-in for the Google Play billing plug-in: billing is supported, nothing can be bought, and
// the inventory holds only what a test marked bought. Answers come on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string developerPayload = "";
	public string purchaseToken = "";

	public override string ToString() { return "GooglePurchase " + productId; }
}

public class GoogleSkuInfo
{
	public string productId;

	public override string ToString() { return "GoogleSkuInfo " + productId; }
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
}

public static class GoogleIAB
{
	private static List<string> bought = new List<string>();

	// Stand-in API: only a test's own call uses MarkBought and Reset; the player never does.
	public static void MarkBought(string sku) { bought.Add(sku); }

	public static void Reset() { bought.Clear(); }

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init: billing supported");
		Engine.Later(delegate {
			if (GoogleIABManager.billingSupportedEvent != null)
				GoogleIABManager.billingSupportedEvent();
		});
	}

	public static void setAutoVerifySignatures(bool verify)
	{
		// Only logs the flag, so it changes nothing here; the real plug-in's setting turns
		// automatic signature checks of purchases on or off.
		Debug.Log("GoogleIAB.setAutoVerifySignatures(" + verify + ")");
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus) {
			GoogleSkuInfo info = new GoogleSkuInfo();
			info.productId = sku;
			infos.Add(info);
			if (bought.Contains(sku)) {
				GooglePurchase p = new GooglePurchase();
				p.productId = sku;
				purchases.Add(p);
			}
		}
		Debug.Log("GoogleIAB.queryInventory(" + string.Join(", ", skus) + "): " + purchases.Count + " bought");
		Engine.Later(delegate {
			if (GoogleIABManager.queryInventorySucceededEvent != null)
				GoogleIABManager.queryInventorySucceededEvent(purchases, infos);
		});
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB.purchaseProduct(" + sku + "): purchase failed (stand-in: nothing is bought)");
		Engine.Later(delegate {
			if (GoogleIABManager.purchaseFailedEvent != null)
				GoogleIABManager.purchaseFailedEvent("purchase of " + sku + " failed: nothing is bought in this build");
		});
	}
}
