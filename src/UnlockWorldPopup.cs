/*
 * Shows the prompt to unlock worlds and runs the purchase that pays for it. BuildGUI fills the
 * title lines from the localized "Unlock" text for the next world and inserts the required star
 * total, 70 per world number. It places the star icons beside the numbers and hides MenuGUI, which
 * CloseGUI shows again. OnPurchase subscribes three PurchaseManager events and shows a loading
 * wheel. Every handler and CloseGUI unsubscribe and hide the wheel again.
 */
using UnityEngine;

public class UnlockWorldPopup : PopupBase {
	public TextMesh[] titleText;
	public TextMesh starsText;
	public TextMesh buttonText;
	public Transform star1;
	public Transform star2;

	PopupBase _loadingPopup;

	readonly float SHIFT_FACTOR = 0.1f;

	public override void BuildGUI ()
	{
		// Removes the price label and the child named "BuyButton". That child must exist, since t
		// is used without a check.
		Destroy(buttonText.gameObject);
		Transform t = transform.GetAllChildrenList().Find((c)=>c.name=="BuyButton");
		Destroy(t.gameObject);
		
		int worldNum = SingleScript<MainMenuManager>.instance.currentWorldNum;
		// For example, currentWorldNum 2 gives total 140 and reads the text key "Unlock3".
		int total = 70*worldNum;
		
		// Each line of the text fills the titleText entry at the same index, so titleText needs at
		// least as many entries as there are lines.
		string[] unlockText = LocaleManager.GetText("Unlock"+(worldNum+1)).Split('\n');
		int index = 0;
		for(int i=0; i<unlockText.Length;i++){
			// The line marked with '*' carries the star count. index keeps that line for
			// positioning star2 and stays 0 if no line is marked.
			if(unlockText[i].Contains("*")){
				index = i;
				unlockText[i] = unlockText[i].Replace('*',' ');
				int commaIndx = unlockText[i].IndexOf(",");
				// With a comma, the total goes before the comma and the padding spaces leave room
				// for star1. star1 then sits left of centre by 10% of the line width, for example
				// width 4 gives x = 2 - 0.4 = 1.6. Without a comma it sits to the right instead,
				// at 2.4.
				if(commaIndx >= 0){
					titleText[i].text = unlockText[i].Substring(0,commaIndx)+total+"       ,";
					star1.localPosition = new Vector3(titleText[i].renderer.bounds.size.x * 0.5f - titleText[i].renderer.bounds.size.x * SHIFT_FACTOR, 0,0);
				}
				else{
					titleText[i].text = unlockText[i]+total;
					star1.localPosition = new Vector3(titleText[i].renderer.bounds.size.x * 0.5f + titleText[i].renderer.bounds.size.x * SHIFT_FACTOR, 0,0);
				}
			}
			else{
				titleText[i].text = unlockText[i];
			}
		}
		
		starsText.text = PlayerProfile.starsAmount+"/"+total;
		// star2's x is half the starsText width plus 10% of the width of the marked title line.
		star2.localPosition = new Vector3(starsText.renderer.bounds.size.x * 0.5f + titleText[index].renderer.bounds.size.x * SHIFT_FACTOR ,0,0);
		
		SingleScript<MenuGUI>.instance.Hide();
		AnalyticsManager.LogEventSimple("Unlock_worlds pressed");
	}

	protected override void CloseGUI ()
	{
		UnsubscribePurchaseEvents();
		SingleScript<MenuGUI>.instance.Show();
	}

	void OnClose(){
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}

	void OnPurchase(){
		SubscribePurchasesEvents();
		PurchaseManager.MakePurchase("Unlock");
	}

	void SubscribePurchasesEvents(){
		PurchaseManager.PurchchaseDone_Event+=PurchaseDone_Handler;
		PurchaseManager.PurchaseCancelled_Event+=PurchaseCansel_Handler;
		PurchaseManager.PurchaseFailed_Event+=PurchaseNotDone_Handler;

		_loadingPopup = NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.LOADING_WHEEL);
	}

	/// <summary>
	/// Removing handlers that were never added does nothing. Clearing _loadingPopup makes a second
	/// call, such as CloseGUI after a handler, hide nothing twice.
	/// </summary>
	void UnsubscribePurchaseEvents(){
		PurchaseManager.PurchchaseDone_Event-=PurchaseDone_Handler;
		PurchaseManager.PurchaseCancelled_Event-=PurchaseCansel_Handler;
		PurchaseManager.PurchaseFailed_Event-=PurchaseNotDone_Handler;

		if(_loadingPopup!=null){
			NonScriptableSingleton<PopupManager>.instance.HidePopup(_loadingPopup);
			_loadingPopup = null;
		}
	}

	void PurchaseDone_Handler (string obj)
	{
		// Unsubscribing comes first, so later purchase events no longer reach this popup.
		UnsubscribePurchaseEvents();

		NonScriptableSingleton<PlayerProfile>.instance.UnlockEverything();
		AnalyticsManager.LogEventSimple("com.elnodor.godoflight.unlock Successful");
		
		// Input is disabled before the faded reload of the menu, so no taps get through while the
		// scene unloads.
		SingleScript<InputManager>.instance.SetEnable(false);
		SingleScript<CameraController>.instance.UnloadWithFade(SceneType.MENU);
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}

	void PurchaseNotDone_Handler ()
	{
		UnsubscribePurchaseEvents();
		
		NonScriptableSingleton<PopupManager>.instance.ShowFailPopup(FailPopupTypes.SERV);
	}

	void PurchaseCansel_Handler ()
	{
		UnsubscribePurchaseEvents();
	}
}
