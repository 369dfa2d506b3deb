/*
 * Fills every TextMesh under this object with the localized text keyed by that TextMesh's object
 * name, then refills it on each language change until the object is destroyed.
 */
using UnityEngine;

public class HintScript : MonoBehaviour
{
    private TextMesh[] _texts;

    private void Awake()
    {
        _texts = GetComponentsInChildren<TextMesh>();
        LocaleManager.LanguageChange_Event += UpdateTexts;
        UpdateTexts();
    }

    private void OnDestroy()
    {
        LocaleManager.LanguageChange_Event -= UpdateTexts;
    }

    private void UpdateTexts()
    {
        foreach (TextMesh t in _texts)
        {
            t.text = LocaleManager.GetText(t.gameObject.name);
        }
    }
}
