/*
 * Shows three localized texts about the required gamepad. Its one button closes whichever popup is
 * on top of the manager's stack, which is not necessarily this popup.
 */
using UnityEngine;

public class GamepadDisconnectionPopup : PopupBase
{
	// Public VARIABLES ---------------------------------------------
	public TextMesh FirstText;
	public TextMesh SecondText;
	public TextMesh ButtonText;

	// Public METHODS -----------------------------------------------
	public override void BuildGUI()
	{
		FirstText.text = LocaleManager.GetText("GD_Requre");
		SecondText.text = LocaleManager.GetText("If_TV");
		ButtonText.text = LocaleManager.GetText("GP_Cont");
	}
	
	// Private METHODS -----------------------------------------------
	private void OnExit()
	{
		NonScriptableSingleton<PopupManager>.instance.HideCurrentPopup();
	}
}
