/*
 * Lets the player choose a low, middle or high hardware level with three check buttons. Each
 * choice is applied at once through Platform.SetLevel and the checks are redrawn. On close, if the
 * level differs from the one at open, all popups close and the change is logged. The scene is then
 * reloaded: the menu scene with input off when in "MenuScene", otherwise the opening scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class QualityPopup : PopupBase
{
    public TextMesh text;

    public GameObject[] CheckButtons;
    private CheckButton[] _buttons;

    /// <summary>
    /// Hardware level at open; CloseGUI compares against it to decide whether a reload is needed.
    /// </summary>
    private HardwareLevel _levelAtOpen;

    public override void BuildGUI()
    {
        _levelAtOpen = Platform.hardwareLevel;

        text.text = LocaleManager.GetText("settings");

        CheckButtons[0].GetComponentInChildren<TextMesh>().text = LocaleManager.GetText("settings.low");
        CheckButtons[1].GetComponentInChildren<TextMesh>().text = LocaleManager.GetText("settings.mid");
        CheckButtons[2].GetComponentInChildren<TextMesh>().text = LocaleManager.GetText("settings.high");

        _buttons = new CheckButton[CheckButtons.Length];
        for (int i = 0; i < _buttons.Length; i++)
        {
            // No null guard is used here, so every slot needs a CheckButton component.
            _buttons[i] = CheckButtons[i].GetComponent<CheckButton>();
        }
        CheckBox();
    }

    protected override void CloseGUI()
    {
        if (_levelAtOpen != Platform.hardwareLevel)
        {
            PopupManager.instance.CloseAll();
            var parameters = new Dictionary<string, string> { { "SET_TO:", Platform.hardwareLevel.ToString() } };

            AnalyticsManager.LogEventWithArgs("Change graphics", parameters);

            if (Application.loadedLevelName == "MenuScene")
            {
                SingleScript<InputManager>.instance.SetEnable(false);
                SceneLoader.LoadScene(SceneType.MENU);
            }
            else
                SceneLoader.LoadScene(SceneType.OPENING);
        }
    }

    /// <summary>
    /// Unchecks all buttons, then checks the one for the current level; a level outside the three
    /// listed leaves them all unchecked.
    /// </summary>
    private void CheckBox()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].Deactivate();
        }

        switch (Platform.hardwareLevel)
        {
            case HardwareLevel.LOW:
                _buttons[0].Activate();
                break;

            case HardwareLevel.MIDDLE:
                _buttons[1].Activate();
                break;

            case HardwareLevel.HIGH:
                _buttons[2].Activate();
                break;
        }
    }

    private void OnBack()
    {
        PopupManager.instance.HidePopup(this);
    }

    private void On1()
    {
        Platform.SetLevel(HardwareLevel.LOW);
        CheckBox();
    }

    private void On2()
    {
        Platform.SetLevel(HardwareLevel.MIDDLE);
        CheckBox();
    }

    private void On3()
    {
        Platform.SetLevel(HardwareLevel.HIGH);
        CheckBox();
    }
}
