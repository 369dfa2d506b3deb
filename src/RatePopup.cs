/*
 * Asks the player to rate the game and passes the choice to RateManager: Rate, Done for never, or
 * Later. If the menu GUI was showing at open, it is hidden and remembered, so each choice shows it
 * again before the popup hides.
 */
using UnityEngine;

public class RatePopup : PopupBase 
{
    public TextMesh titleLabel;
    public TextMesh okLabel;
    public TextMesh cancelLabel;
    public TextMesh laterLabel;

    /// <summary>
    /// True only when BuildGUI hid a visible menu GUI, so the three handlers restore only what this
    /// popup hid.
    /// </summary>
    private bool _returnMenuGui = false;
    
    public override void BuildGUI()
    {
        titleLabel.text =   LocaleManager.GetText("Rate.title");
        okLabel.text =      LocaleManager.GetText("Rate.ok");
        cancelLabel.text =  LocaleManager.GetText("Rate.never");
        laterLabel.text =   LocaleManager.GetText("Rate.later");

        if (SingleScript<MenuGUI>.instance.isShowing)
        {
            SingleScript<MenuGUI>.instance.Hide();
            _returnMenuGui = true;
        }
        
        SoundManager.PlaySound("RatePopUp");
    }

    private void OnOk()
    {
        RateManager.instance.Rate();

        if (_returnMenuGui)
            SingleScript<MenuGUI>.instance.Show();

        PopupManager.instance.HidePopup(this);
    }

    private void OnCancel()
    {
        RateManager.instance.Done();

        if (_returnMenuGui)
            SingleScript<MenuGUI>.instance.Show();

        PopupManager.instance.HidePopup(this);
    }

    private void OnLater()
    {
        RateManager.instance.Later();

        if (_returnMenuGui)
            SingleScript<MenuGUI>.instance.Show();

        PopupManager.instance.HidePopup(this);
    }
}
