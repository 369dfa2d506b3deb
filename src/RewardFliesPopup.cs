/*
 * Thanks the player with localized reward text. OK hides whichever popup PopupManager holds as
 * current rather than this one by reference.
 */
using UnityEngine;

public class RewardFliesPopup : PopupBase
{
    public TextMesh title;
    public TextMesh message;

    public override void BuildGUI()
    {
        title.text = LocaleManager.GetText("advertisement.thanks");
        message.text = LocaleManager.GetText("advertisement.fireflies");
    }


    private void OnOK()
    {
        PopupManager.instance.HideCurrentPopup();
    }
}
