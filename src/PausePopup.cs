/*
 * Pauses the game and hides the game GUI while shown, and resumes on close. Menu and Restart set
 * _isSceneOut before hiding the popup. CloseGUI then still resumes the game but leaves the GUI
 * hidden while the scene unloads with a fade.
 */
using UnityEngine;

public class PausePopup : PopupBase
{
    /// <summary>
    /// True once the player leaves for the menu or restarts, which stops CloseGUI from re-showing
    /// the game GUI.
    /// </summary>
    private bool _isSceneOut;

    public override void BuildGUI()
    {
        SingleScript<GameGUI>.instance.gameObject.SetActive(false);
        SingleScript<GameManager>.instance.OnPause();

        AnalyticsManager.LogEventSimple("Pause menu");
    }

    protected override void CloseGUI()
    {
        SingleScript<GameManager>.instance.OnResume();

        if (!_isSceneOut)
            SingleScript<GameGUI>.instance.gameObject.SetActive(true);
    }

    public void OnResume()
    {
        PopupManager.instance.HidePopup(this);
    }

    public void OnMenu()
    {
        _isSceneOut = true;

        RateManager.instance.IncreaseTransitionCounter();
        // Input is turned off before the faded unload begins, and the popup is hidden after it
        // starts.
        SingleScript<InputManager>.instance.SetEnable(false);
        SingleScript<GameManager>.instance.OnFinish();
        MainMenuManager.EnableMainMenuOnLoad(false);
        SingleScript<GameManager>.instance.UnloadWithFade(SceneType.MENU);
        PopupManager.instance.HidePopup(this);

        SoundManager.StopMusic("Embient", true);
    }

    public void OnRestart()
    {
        // Restart reloads the level scene without calling OnFinish, unlike OnMenu.
        _isSceneOut = true;

        SingleScript<InputManager>.instance.SetEnable(false);
        SingleScript<GameManager>.instance.UnloadWithFade(SceneType.LEVEL);
        PopupManager.instance.HidePopup(this);
    }
}
