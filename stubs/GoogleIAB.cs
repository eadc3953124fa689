// Stand-in for the Google Play billing plug-in. There is no store: it answers unpaid, owning nothing and
// knowing no products unless a test's own call adds to owned or products, and only a test's own call
// raises a purchase success or failure through GoogleIABManager.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public class GoogleIAB
{
	public static List<GooglePurchase> owned = new List<GooglePurchase>();
	public static List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB init");
	}

	// Answers with what is owned and known among the asked products.
	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.queryInventorySucceededEvent?.Invoke(owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0), products.FindAll(p => Array.IndexOf(skus, p.productId) >= 0));
	}

	public static void consumeProduct(string productId)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == productId);
		if (purchase == null)
		{
			GoogleIABManager.consumePurchaseFailedEvent?.Invoke("not owned: " + productId);
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase);
	}
}

public class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}
