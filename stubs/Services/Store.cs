// Stand-in for the app store's billing service that the build sells through. There is no store
// here: every purchase comes back not paid.
using System;
using UnityEngine;

public static class Store
{
	/// <summary>Whether the store can be reached; a setting the example switches.</summary>
	public static bool IsReachable = true;

	/// <summary>Answers whether a purchase was paid.</summary>
	public static Func<string, bool> Checkout = aMarketId => false;

	public static bool Purchase(string aMarketId)
	{
		bool paid = IsReachable && Checkout(aMarketId);
		Debug.Log(string.Format("Store: purchase of {0} {1}", aMarketId, paid ? "paid" : "not paid"));
		return paid;
	}
}
