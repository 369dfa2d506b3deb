/*
 * Lets the player pick the UI language from a fixed row of check buttons and marks the current
 * one. BuildGUI labels the buttons, caches their CheckButton components and remembers the language
 * at open. Each OnLanguageN handler sets a locale code through LocaleManager and then redraws the
 * checks with CheckBox. On close, an analytics event is logged only when the language differs from
 * the one at open.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguagePopup : PopupBase
{
    /// <summary>
    /// Indexes are tied to languages: slots 0 to 5 and 9 to 10 get labels and handlers, while slots
    /// 6, 7 and 8 are destroyed in BuildGUI.
    /// </summary>
    public GameObject[] LanguageButtons;
    private CheckButton[] _buttons;

    /// <summary>
    /// Language code at open, compared in CloseGUI to decide whether a change is logged.
    /// </summary>
    string _cachedLang;

    public override void BuildGUI()
    {
        // Slots 6 to 8 are removed, which is why the cache loop and CheckBox guard each entry
        // before using it.
        Destroy(LanguageButtons[6]);
        Destroy(LanguageButtons[7]);
        Destroy(LanguageButtons[8]);

        LanguageButtons[0].GetComponentInChildren<TextMesh>().text = "English";
        LanguageButtons[1].GetComponentInChildren<TextMesh>().text = "Français";
        LanguageButtons[2].GetComponentInChildren<TextMesh>().text = "Deutsch";
        LanguageButtons[3].GetComponentInChildren<TextMesh>().text = "Русский";
        LanguageButtons[4].GetComponentInChildren<TextMesh>().text = "Italiano";
        LanguageButtons[5].GetComponentInChildren<TextMesh>().text = "Español";
        LanguageButtons[9].GetComponentInChildren<TextMesh>().text = "Português";
        LanguageButtons[10].GetComponentInChildren<TextMesh>().text = "Português\nbrasileiro";

        _buttons = new CheckButton[LanguageButtons.Length];
        for (int i = 0; i < _buttons.Length; i++)
        {
            // A missing or destroyed button leaves its slot in _buttons null.
            if (LanguageButtons[i]) _buttons[i] = LanguageButtons[i].GetComponent<CheckButton>();
        }
        _cachedLang = LocaleManager.CurLang;
        CheckBox();
    }

    protected override void CloseGUI()
    {
        if (_cachedLang != LocaleManager.CurLang)
        {
            // The logged argument carries the new code, for example "SET_TO:" with "de".
            var parameters = new Dictionary<string, string> { { "SET_TO:", LocaleManager.CurLang } };

            AnalyticsManager.LogEventWithArgs("Change language", parameters);
        }
    }

    /// <summary>
    /// Unchecks every cached button, then checks the one for LocaleManager.CurLang. For example
    /// "pt-BR" checks index 10, and any code not listed falls back to English at index 0.
    /// </summary>
    private void CheckBox()
    {
        for (int i = 0; i < _buttons.Length; i++)
        {
            if (_buttons[i]) _buttons[i].Deactivate();
        }

        switch (LocaleManager.CurLang)
        {
            case "en":
                _buttons[0].Activate();
                break;
            case "fr":
                _buttons[1].Activate();
                break;
            case "de":
                _buttons[2].Activate();
                break;
            case "ru":
                _buttons[3].Activate();
                break;
            case "it":
                _buttons[4].Activate();
                break;
            case "es":
                _buttons[5].Activate();
                break;
            case "pt":
                _buttons[9].Activate();
                break;
            case "pt-BR":
                _buttons[10].Activate();
                break;
            default:
                _buttons[0].Activate();
                break;
        }
    }
    
    private void OnBack()
    {
        PopupManager.instance.HidePopup(this);
    }

    /// <summary>
    /// Each handler's number is the button index plus one. For example OnLanguage1 sets "en" for
    /// index 0, and OnLanguage10 sets "pt", which CheckBox shows on index 9.
    /// </summary>
    private void OnLanguage1()
    {
        LocaleManager.SetLocale("en");
        CheckBox();
    }

    private void OnLanguage2()
    {
        LocaleManager.SetLocale("fr");
        CheckBox();
    }
    
    private void OnLanguage3()
    {
        LocaleManager.SetLocale("de");
        CheckBox();
    }

    private void OnLanguage4()
    {
        LocaleManager.SetLocale("ru");
        CheckBox();
    }
    
    private void OnLanguage5()
    {
        LocaleManager.SetLocale("it");
        CheckBox();
    }

    private void OnLanguage6()
    {
        LocaleManager.SetLocale("es");        
        CheckBox();
    }

    private void OnLanguage10()
    {
        LocaleManager.SetLocale("pt");
        CheckBox();
    }

    private void OnLanguage11()
    {
        LocaleManager.SetLocale("pt-BR");
        CheckBox();
    }
}
