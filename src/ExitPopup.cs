/*
 * Asks whether to quit. OK closes the top popup and calls Application.Quit, while Cancel only
 * closes the top popup.
 */
using UnityEngine;

public class ExitPopup : PopupBase
{
	// Public VARIABLES -----------------------------------------------
	public TextMesh text;
	
	// Public METHODS ------------------------------------------------
	public override void BuildGUI()
	{
		text.text = LocaleManager.GetText("exit.text");
	}
	
	// Private METHODS -----------------------------------------------
	private void OnOK()
	{
		NonScriptableSingleton<PopupManager>.instance.HideCurrentPopup();
		Application.Quit();
	}
	
	private void OnCancel()
	{
		NonScriptableSingleton<PopupManager>.instance.HideCurrentPopup();
	}	
}
