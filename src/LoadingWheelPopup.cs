/*
 * While the wheel is shown and PopupManager reports no popup, it hides the menu GUI, or the game
 * GUI if there is no menu. On close it restores the same one. MenuGUI is chosen first when both
 * exist.
 */
using UnityEngine;

public class LoadingWheelPopup : PopupBase 
{
    public override void BuildGUI()
    {
        if (!PopupManager.instance.isPopup)
        {
            if (!SingleScript<MenuGUI>.isNull)
                SingleScript<MenuGUI>.instance.Hide();

            else if (!SingleScript<GameGUI>.isNull)
                SingleScript<GameGUI>.instance.gameObject.SetActive(false);
        }
    }

    protected override void CloseGUI()
    {
        if (!PopupManager.instance.isPopup)
        {
            if (!SingleScript<MenuGUI>.isNull)
                SingleScript<MenuGUI>.instance.Show();

            else if (!SingleScript<GameGUI>.isNull)
                SingleScript<GameGUI>.instance.gameObject.SetActive(true);
        }
    }
}
