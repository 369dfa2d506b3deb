/*
 * Asks the player to confirm a progress reset. OK clears the saved progress, closes every popup
 * and fades back to the opening scene with input off.
 */
using UnityEngine;

public class ProgressPopup : PopupBase
{
    public TextMesh titleText;
    public TextMesh messageText;

    public override void BuildGUI()
    {
        titleText.text = LocaleManager.GetText("Reset.title");
        messageText.text = LocaleManager.GetText("Reset.confirm");
    }

    private void OnOK()
    {
        AnalyticsManager.LogEventSimple("Reset game");

        // Progress is cleared first so that the profile, score, achievements and sound reloads
        // that follow read the emptied data.
        SaveManager.ClearProgress();
        PlayerProfile.instance.Load();
        ScoreManager.instance.UpdateScore();
        SingleScript<AchievementsManager>.instance.Load();
        SoundManager.Init();

        PopupManager.instance.HidePopup(this);

        // Popups are closed and input disabled before the faded unload to the opening scene
        // starts.
        PopupManager.instance.CloseAll();
        SingleScript<InputManager>.instance.SetEnable(false);
        SingleScript<CameraController>.instance.UnloadWithFade(SceneType.OPENING);
    }

    private void OnCancel()
    {
        PopupManager.instance.HidePopup(this);
    }
}
