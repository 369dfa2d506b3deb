using UnityEngine;

public class HintScript : MonoBehaviour
{
    private TextMesh[] _texts;

    private void Awake()
    {
        // Each child TextMesh's GameObject name is its locale key; texts refresh whenever the
        // language changes.
        _texts = GetComponentsInChildren<TextMesh>();
        LocaleManager.LanguageChange_Event += UpdTexta;
        UpdTexta();
    }

    private void OnDestroy()
    {
        LocaleManager.LanguageChange_Event -= UpdTexta;
    }

    private void UpdTexta()
    {
        foreach (TextMesh t in _texts)
        {
            t.text = LocaleManager.GetText(t.gameObject.name);
        }
    }
}
