// Stand-in for the billing plugin (the in-app store), written for this project for the game's
// PurchaseManager. It answers "not paid": only a test's own call may make it pay.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// There is no store to pay: product lists come back with a price when the network is up, every purchase
/// fails unless a test set testPays, and a restore finds nothing bought. Answers come at once.
/// </summary>
public static class BillingStore
{
	#region Public.

	public static event Action<List<BillingProduct>> ProductsLoaded;
	public static event Action ProductsLoadFailed;
	public static event Action<string> PurchaseSucceeded;
	public static event Action<string> PurchaseFailed;
	public static event Action<List<string>> RestoreFinished;

	/// <summary>
	/// Set only by tests: purchases succeed while it is true.
	/// </summary>
	public static bool testPays;

	/// <summary>
	/// Lists the products (each with a price) when the network is up, else reports the failure.
	/// </summary>
	public static void RequestProducts(string[] ids)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			if (ProductsLoadFailed != null)
				ProductsLoadFailed();
			return;
		}
		List<BillingProduct> products = new List<BillingProduct>();
		foreach (string id in ids)
			products.Add(new BillingProduct { id = id, price = PRICE });
		if (ProductsLoaded != null)
			ProductsLoaded(products);
	}

	/// <summary>
	/// Not paid: fails, unless a test set testPays.
	/// </summary>
	public static void Purchase(string id)
	{
		if (testPays)
		{
			if (PurchaseSucceeded != null)
				PurchaseSucceeded(id);
		}
		else if (PurchaseFailed != null)
		{
			PurchaseFailed(id);
		}
	}

	/// <summary>
	/// Nothing was bought: finishes with an empty list.
	/// </summary>
	public static void Restore()
	{
		if (RestoreFinished != null)
			RestoreFinished(new List<string>());
	}

	#endregion

	#region Private.

	private const string PRICE = "$0.99";

	#endregion
}
