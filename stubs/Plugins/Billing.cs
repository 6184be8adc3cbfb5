// Stand-in for the Google Play billing plugin (GoogleIAB, BillingManager): the store lists the
// products asked for and reports no purchase.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	public static void queryInventory(string[] skus)
	{
		Engine.Record("Billing queryInventory " + string.Join(",", skus));
		BillingManager.productsData = new List<string>(skus);
	}
}

public static class BillingManager
{
	// The products the store listed (null before a query).
	public static List<string> productsData;
	static BillingManager() { Engine.Resetting += () => productsData = null; }
}
