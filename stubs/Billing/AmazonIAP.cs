// Stand-in for the Amazon in-app purchase plug-in: every item is listed, nothing can be bought.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonItem
{
	public string sku;
}

public class AmazonReceipt
{
	public string sku;

	public override string ToString() { return "AmazonReceipt " + sku; }
}

public static class AmazonIAPManager
{
	public static Action<bool> onSdkAvailableEvent;
	public static Action<string> onGetUserIdResponseEvent;
	public static Action itemDataRequestFailedEvent;
	public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action purchaseUpdatesRequestFailedEvent;
	public static Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
}

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] skus)
	{
		// Every sku comes back as found; the Amazon service looks each one up in its catalog.
		List<AmazonItem> items = new List<AmazonItem>();
		foreach (string sku in skus) {
			AmazonItem item = new AmazonItem();
			item.sku = sku;
			items.Add(item);
		}
		Debug.Log("AmazonIAP.initiateItemDataRequest(" + string.Join(", ", skus) + "): " + items.Count + " items");
		Engine.Later(delegate {
			if (AmazonIAPManager.itemDataRequestFinishedEvent != null)
				AmazonIAPManager.itemDataRequestFinishedEvent(new List<string>(), items);
		});
	}

	public static void initiatePurchaseRequest(string sku)
	{
		// Always fails here; the Amazon plug-in runs a real purchase.
		Debug.Log("AmazonIAP.initiatePurchaseRequest(" + sku + "): purchase failed (stand-in: nothing is bought)");
		Engine.Later(delegate {
			if (AmazonIAPManager.purchaseFailedEvent != null)
				AmazonIAPManager.purchaseFailedEvent("purchase of " + sku + " failed: nothing is bought in this build");
		});
	}
}
