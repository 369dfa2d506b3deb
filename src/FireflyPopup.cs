/*
 * Shop popup for four energy packs. Opening it subscribes to product-load results, requests the
 * product list and shows a loading wheel in place of each price. The first load result, success or
 * failure, unsubscribes both load handlers and fills the prices. A product button subscribes to
 * the three purchase outcomes and shows a loading popup, and any outcome removes those handlers
 * and hides it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireflyPopup : PopupBase
{
	// Public VARIABLES -----------------------------------------------
	public TextMesh[] prices;
	public GameObject[] loadingWheels;
	
	// Private VARIABLES ---------------------------------------------	
	private PopupBase _loadingPopup;
	
	// Public METHODS ------------------------------------------------
	public override void BuildGUI()
	{
		// Handlers are attached before LoadProducts, so a result raised during that call is still
		// caught.
		PurchaseManager.ProductsLoaded_Event += ProductsLoaded_Handler;
		PurchaseManager.ProductsLoadFailed_Event += ProductsLoadFailed_Handler;
		
		PurchaseManager.LoadProducts();
		
		// Index i serves the pack named FFEnergyPack(i+1), so prices and loadingWheels need at
		// least four entries.
		for(int i = 0; i < 4; i++)
		{
			prices[i].text = string.Empty;
			loadingWheels[i].SetActive(true);
		}
		
		string place;
		if(Application.loadedLevelName == "GameScene")
		{
			// In the game scene the analytics place is the level name built from one-based world
			// and level numbers; elsewhere it is the scene name.
			place = ValuesConverter.LevelName(PlayerProfile.currentLevel.Key+1, PlayerProfile.currentLevel.Value+1);
		}
		else
		{
			place = Application.loadedLevelName;
		}
		
		AnalyticsManager.LogEventWithArgs("Go to Shop", new Dictionary<string, string>() { {"PLACE:", place} }, false);
	}
	
	protected override void CloseGUI()
	{
		PurchaseManager.ProductsLoaded_Event -= ProductsLoaded_Handler;
		PurchaseManager.ProductsLoadFailed_Event -= ProductsLoadFailed_Handler;

		// Also clears any purchase still in progress, hiding its loading popup.
		UnsubscribePurchaseEvents();
	}
	
	// Private METHODS -----------------------------------------------
	private void OnBack()
	{
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}
	
	private void OnProduct1()
	{
		SubscribePurchasesEvents();
		PurchaseManager.MakePurchase("FFEnergyPack1");
	}
	
	private void OnProduct2()
	{
		SubscribePurchasesEvents();
		PurchaseManager.MakePurchase("FFEnergyPack2");
	}
	
	private void OnProduct3()
	{
		SubscribePurchasesEvents();
		PurchaseManager.MakePurchase("FFEnergyPack3");
	}
	
	private void OnProduct4()
	{
		SubscribePurchasesEvents();
		PurchaseManager.MakePurchase("FFEnergyPack4");
	}
	
	// Private METHODS -----------------------------------------------	
	private void SubscribePurchasesEvents()
	{
		PurchaseManager.PurchchaseDone_Event += PurchaseDone_Handler;
		PurchaseManager.PurchaseCancelled_Event += PurchaseCansel_Handler;
		PurchaseManager.PurchaseFailed_Event += PurchaseNotDone_Handler;
		
		// The returned loading popup is kept so UnsubscribePurchaseEvents hides exactly that
		// popup.
		_loadingPopup = NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.LOADING_WHEEL);
	}
	
	private void UnsubscribePurchaseEvents()
	{
		PurchaseManager.PurchchaseDone_Event -= PurchaseDone_Handler;
		PurchaseManager.PurchaseCancelled_Event -= PurchaseCansel_Handler;
		PurchaseManager.PurchaseFailed_Event -= PurchaseNotDone_Handler;
		
		// The field is null after an earlier outcome, so a second call skips the hide.
		if(_loadingPopup != null)
		{
			NonScriptableSingleton<PopupManager>.instance.HidePopup(_loadingPopup);
			_loadingPopup = null;
		}
	}
	
	private void PurchaseCansel_Handler()
	{
		UnsubscribePurchaseEvents();
	}
	
	private void PurchaseNotDone_Handler()
	{
		UnsubscribePurchaseEvents();
		// Only a failed purchase reports an error; a cancel or a success just clears the handlers
		// and the loader.
		NonScriptableSingleton<PopupManager>.instance.ShowFailPopup(FailPopupTypes.SERV);
	}
	
	private void PurchaseDone_Handler(string obj)
	{
		UnsubscribePurchaseEvents();
	}
	
	private void ProductsLoaded_Handler()
	{
		// Both load handlers are removed, so whichever result arrives first is the only one
		// applied.
		PurchaseManager.ProductsLoaded_Event -= ProductsLoaded_Handler;
		PurchaseManager.ProductsLoadFailed_Event -= ProductsLoadFailed_Handler;
		
		for(int i = 0; i < 4; i++)
		{
			string key = "FFEnergyPack" + (i + 1);
			PurchaseItem item = PurchaseManager.purchaseItems[key];
			// A missing product entry shows #ERROR# instead of a price.
			prices[i].text = item != null ? item.formattedPrice : "#ERROR#";
			loadingWheels[i].SetActive(false);
		}
	}
	
	private void ProductsLoadFailed_Handler()
	{
		PurchaseManager.ProductsLoaded_Event -= ProductsLoaded_Handler;
		PurchaseManager.ProductsLoadFailed_Event -= ProductsLoadFailed_Handler;
		
		for(int i = 0; i < 4; i++)
		{
			string key = "FFEnergyPack" + (i + 1);
			PurchaseItem item = PurchaseManager.purchaseItems[key];
			prices[i].text = item != null ? item.formattedPrice : "#ERROR#";
			
			// Each text is either formattedPrice or #ERROR#, so a wheel stays visible only when a
			// product's formatted price is empty.
			if(prices[i].text != string.Empty)
			{
				loadingWheels[i].SetActive(false);
			}
		}
		
		NonScriptableSingleton<PopupManager>.instance.ShowFailPopup(FailPopupTypes.SERV);
	}
}
