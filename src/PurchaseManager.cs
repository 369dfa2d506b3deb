using System;
using System.Collections.Generic;

/// <summary>
/// Purchases through the billing store: the energy packs and "Unlock" (every world). A bought or
/// restored "Unlock" is saved here, so it is kept even when no popup waits for the result.
/// </summary>
public static class PurchaseManager
{
	#region Public.
	public static event Action ProductsLoaded_Event;
	public static event Action ProductsLoadFailed_Event;
	public static event Action<string> PurchchaseDone_Event;
	/// <summary>
	/// The store reports no cancellation apart from a failure, so this is never raised.
	/// </summary>
	public static event Action PurchaseCancelled_Event;
	public static event Action PurchaseFailed_Event;
	/// <summary>
	/// Restore found purchases; RestorUnlock_Event follows with their ids.
	/// </summary>
	public static event Action RestorKu_Event;
	/// <summary>
	/// Restore found nothing.
	/// </summary>
	public static event Action RestorNotKu_Event;
	public static event Action<List<string>> RestorUnlock_Event;

	/// <summary>
	/// The loaded products by id; an id the store did not give yields null.
	/// </summary>
	public static readonly ItemTable purchaseItems = new ItemTable();

	public class ItemTable
	{
		public PurchaseItem this[string id]
		{
			get
			{
				PurchaseItem item;
				_items.TryGetValue(id, out item);
				return item;
			}
		}

		public void Set(PurchaseItem item)
		{
			_items[item.id] = item;
		}

		private Dictionary<string, PurchaseItem> _items = new Dictionary<string, PurchaseItem>();
	}

	public static void LoadProducts()
	{
		Subscribe();
		BillingStore.RequestProducts(PRODUCT_IDS);
	}

	public static void MakePurchase(string id)
	{
		Subscribe();
		BillingStore.Purchase(id);
	}

	public static void RestorePurchase()
	{
		Subscribe();
		BillingStore.Restore();
	}
	#endregion

	#region Private.
	private const string UNLOCK_ID = "Unlock";
	private static readonly string[] PRODUCT_IDS = { "FFEnergyPack1", "FFEnergyPack2", "FFEnergyPack3", "FFEnergyPack4", UNLOCK_ID };

	/// <summary>
	/// Removes before adding, so each handler is on the store exactly once.
	/// </summary>
	private static void Subscribe()
	{
		BillingStore.ProductsLoaded -= OnProductsLoaded;
		BillingStore.ProductsLoadFailed -= OnProductsLoadFailed;
		BillingStore.PurchaseSucceeded -= OnPurchaseSucceeded;
		BillingStore.PurchaseFailed -= OnPurchaseFailed;
		BillingStore.RestoreFinished -= OnRestoreFinished;

		BillingStore.ProductsLoaded += OnProductsLoaded;
		BillingStore.ProductsLoadFailed += OnProductsLoadFailed;
		BillingStore.PurchaseSucceeded += OnPurchaseSucceeded;
		BillingStore.PurchaseFailed += OnPurchaseFailed;
		BillingStore.RestoreFinished += OnRestoreFinished;
	}

	private static void OnProductsLoaded(List<BillingProduct> products)
	{
		foreach (BillingProduct p in products)
		{
			purchaseItems.Set(new PurchaseItem() { id = p.id, formattedPrice = p.price });
		}
		if (ProductsLoaded_Event != null)
			ProductsLoaded_Event();
	}

	private static void OnProductsLoadFailed()
	{
		if (ProductsLoadFailed_Event != null)
			ProductsLoadFailed_Event();
	}

	private static void OnPurchaseSucceeded(string id)
	{
		if (id == UNLOCK_ID)
			SaveManager.SaveUnlockStatus();

		if (PurchchaseDone_Event != null)
			PurchchaseDone_Event(id);
	}

	private static void OnPurchaseFailed(string id)
	{
		if (PurchaseFailed_Event != null)
			PurchaseFailed_Event();
	}

	private static void OnRestoreFinished(List<string> ids)
	{
		if (ids == null || ids.Count == 0)
		{
			if (RestorNotKu_Event != null)
				RestorNotKu_Event();
			return;
		}

		if (ids.Contains(UNLOCK_ID))
			SaveManager.SaveUnlockStatus();

		if (RestorKu_Event != null)
			RestorKu_Event();
		if (RestorUnlock_Event != null)
			RestorUnlock_Event(ids);
	}
	#endregion
}
