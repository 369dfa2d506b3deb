/*
 * Shows the localized reset title and an informational message, with a single cancel action that
 * hides the popup.
 */
using UnityEngine;

public class ProgressInfoPopup : PopupBase
{
    public TextMesh titleText;
    public TextMesh messageText;


    public override void BuildGUI()
    {
        titleText.text = LocaleManager.GetText("Reset.title");
        messageText.text = LocaleManager.GetText("Reset.message");
    }

    private void OnCancel()
    {
        PopupManager.instance.HidePopup(this);
    }
}
