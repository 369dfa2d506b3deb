/*
 * Error popup whose title SetUp picks from the fail type. When no other popup is listed by the
 * manager at build time, it hides the menu or in-game GUI. It shows that GUI again on close under
 * the same condition.
 */
using UnityEngine;

public class FailPopup : PopupBase
{
	// Public VARIABLES -----------------------------------------------
	public TextMesh titleText;
	
	// Public METHODS ------------------------------------------------
	public override void BuildGUI()
	{
		// MenuGUI is tried first; GameGUI is hidden only in a scene without a menu GUI.
		if(!NonScriptableSingleton<PopupManager>.instance.isPopup)
		{
			if(!SingleScript<MenuGUI>.isNull)
			{
				SingleScript<MenuGUI>.instance.Hide();
			}
			else if(!SingleScript<GameGUI>.isNull)
			{
				SingleScript<GameGUI>.instance.gameObject.SetActive(false);
			}
		}
	}
	
	protected override void CloseGUI()
	{	
		// Mirrors BuildGUI, so the GUI returns only when the manager no longer lists any popup.
		if(!NonScriptableSingleton<PopupManager>.instance.isPopup)
		{
			if(!SingleScript<MenuGUI>.isNull)
			{
				SingleScript<MenuGUI>.instance.Show();
			}
			else if(!SingleScript<GameGUI>.isNull)
			{
				SingleScript<GameGUI>.instance.gameObject.SetActive(true);
			}
		}
	}
	
	public void SetUp(FailPopupTypes type)
	{
		// A fail type not listed below leaves the title text as the prefab set it.
		switch(type)
		{
			case FailPopupTypes.SERV:
				titleText.text = LocaleManager.GetText("GooglePlayFail");
				break;
				
			case FailPopupTypes.FB:
				titleText.text = LocaleManager.GetText("FacebookFail");
				break;
			
			case FailPopupTypes.TWITTER:
				titleText.text = LocaleManager.GetText("TwitterFail");
				break;
			
			case FailPopupTypes.INET:
				titleText.text = LocaleManager.GetText("InternetFail");
				break;
			
			case FailPopupTypes.G_P:
				titleText.text = LocaleManager.GetText("GooglePlusFail");
				break;
		}
		
	}
	
	
	// Private METHODS -----------------------------------------------
	private void OnOK()
	{
		NonScriptableSingleton<PopupManager>.instance.HidePopup(this);
	}	
}
