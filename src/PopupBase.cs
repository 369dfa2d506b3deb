/*
 * Base for every popup. Open either fades the "PopupRoot" child's colour alpha from 0 to 1 or sets
 * it at once, then calls BuildGUI and selects a default gamepad button. Close deselects buttons
 * and calls CloseGUI, then fades out and destroys the object, or destroys it at once. Subclasses
 * hook in through the virtual BuildGUI, RefreshGUI, CloseGUI and post-fade methods. Gamepad
 * navigation and presses search all selectable buttons in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class PopupBase : CustomBehaviour
{
    /// <summary>
    /// Awake needs a child named "PopupRoot". Its renderer material's colour carries the fade, and
    /// its children are toggled by EnableStuff and DisableStuff.
    /// </summary>
    private GameObject _rootObject;
    protected bool _isInFade;
    /// <summary>
    /// True while a fade coroutine is running.
    /// </summary>
    public bool isInFade { get { return _isInFade; } }

    /// <summary>
    /// Alpha changes by 2.5 per second, so a full fade takes about 0.4 s.
    /// </summary>
    private const float FADE_SPEED = 2.5f;

    private void Awake()
    {
        _rootObject = transform.Find("PopupRoot").gameObject;
    }

    public void Open(bool withFade = true)
    {
        if (withFade)
            StartCoroutine(FadeIn());
        else
            _rootObject.renderer.material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));

        // The coroutine runs only up to its first yield before BuildGUI is called, so the content
        // is built at the start of the fade-in.
        BuildGUI();
        SelectDefaultButton();
    }

    public void Close(bool withFade = true)
    {
        DeselectButtons();
        // CloseGUI runs before the fade and the destroy, so subclasses still have their state when
        // they clean up.
        CloseGUI();
        
        if (withFade)
            StartCoroutine(FadeOut());
        else
            Destroy(gameObject);
    }

    public virtual void BuildGUI() { }

    public virtual void RefreshGUI() { }
    protected virtual void CloseGUI() { }

    protected virtual void PostFadeIn() { }
    protected virtual void PostFadeOut() { }


    public virtual void ParseArgs(Dictionary<string, string> args) { }
    public virtual void ParseArgs(object[] args) { }

    /// <summary>
    /// Reactivates every root child and then reselects the default button, because the selection
    /// was not kept while they were hidden.
    /// </summary>
    public void EnableStuff()
    {
        for (int i = 0; i < _rootObject.transform.childCount; i++)
        {
            _rootObject.transform.GetChild(i).gameObject.SetActive(true);
        }
        
        SelectDefaultButton();
    }

    public void DisableStuff()
    {
        if(_rootObject != null)
        {
            for (int i = 0; i < _rootObject.transform.childCount; i++)
            {
                _rootObject.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    protected void _configureButton(GameObject buttonOn, GameObject buttonOff, bool enabled)
    {
        buttonOn.SetActive(enabled);
        buttonOff.SetActive(!enabled);
    }

    /// <summary>
    /// Picks the first active child button flagged selectedByGamepadBtDefault, in
    /// GetComponentsInChildren order, or the first button if none is flagged.
    /// </summary>
    private void SelectDefaultButton()
    {
        Debug.Log("SelectDefaultButton");
        var buttons = transform.GetComponentsInChildren<PelnevikButton>();
        if (buttons != null && buttons.Length > 0)
        {
            var defaultIndex = 0;
            for (var i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].selectedByGamepadBtDefault)
                {
                    defaultIndex = i;
                    break;
                }
            }
            buttons[defaultIndex].Select();
        }
        else
        {
            Debug.LogWarning("Popup without buttons???");
        }
    }

    public void DeselectButtons()
    {
        var buttons = transform.GetComponentsInChildren<PelnevikButton>();
        foreach (var button in buttons)
        {
            button.Deselect();
        }
    }


    /// <summary>
    /// This searches every PelnevikButton in the scene, not only this popup's buttons, and skips those
    /// that are not selectable by gamepad.
    /// </summary>
    private List<PelnevikButton> GetButtonsList()
    {
        var res = new List<PelnevikButton>();
        var buttons = GameObject.FindObjectsOfType<PelnevikButton>();
        
        if (buttons != null && buttons.Length > 0)
        {
            foreach (var button in buttons)
            {
                if (!button.notSelectableByGamepad)
                {
                    res.Add(button);
                }
            }
        }
        
        return res;
    } 

    /// <summary>
    /// Presses the first selectable scene button bound to that gamepad control, but only if it is
    /// active in the hierarchy.
    /// </summary>
    public void PressButton(GamepadButtonControl ctrl)
    {
        var buttonsList = GetButtonsList();
        var curButton = buttonsList.Find(x => x.gamepadControl == ctrl);
        if(curButton != null && curButton.gameObject.activeInHierarchy)
        {
            curButton.OnPressed();
        }
    }
    

    /// <summary>
    /// Positions are compared on world x and z as a 2D point; with nothing selected the search
    /// starts from the origin. The current button is removed from the candidates so it cannot
    /// select itself, and no change happens when nothing lies in that direction.
    /// </summary>
    public void SelectNextButton(Vector2 selectDirection)
    {
        Debug.Log("SelectNextButton");
        var buttonsList = GetButtonsList();
        if(buttonsList.Count > 0)
        {
            var curButton = PopupManager.selectedButton;
            
            var curPos = Vector2.zero;
            if (curButton != null)
            {
                curPos = new Vector2(curButton.transform.position.x, curButton.transform.position.z);

                if (buttonsList.Contains(curButton))
                {
                    buttonsList.Remove(curButton);
                }
            }
            
            var nextButton = MathExt.GetObjectInDirection(buttonsList, curPos, selectDirection);         
            if(GetType() == typeof(AchievmentPopup))
            {
                Debug.Log("Ach!!!!!");
            }
            if (nextButton != null)
            {
                nextButton.Select();
            }            
        }        
    }

    /// <summary>
    /// Alpha rises by deltaTime times 2.5 each frame. At 60 fps that is about 0.042 per frame, so
    /// about 24 frames. The last step sets exactly 1, then PostFadeIn runs and the flag clears.
    /// </summary>
    private IEnumerator FadeIn()
    {
        float alpha = 0f;
        _isInFade = true;
        while (true)
        {
            if (alpha < 1f)
            {
                _rootObject.renderer.material.SetColor("_Color", new Color(0f, 0f, 0f, alpha));
                yield return null;
            }
            else
            {
                _rootObject.renderer.material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
                PostFadeIn();
                _isInFade = false;
                yield break;
            }
            alpha += Time.deltaTime * FADE_SPEED;
        }
    }

    /// <summary>
    /// Hides the root children before fading, then lowers alpha the same way FadeIn raises it. At 0
    /// it calls PostFadeOut and destroys the popup.
    /// </summary>
    private IEnumerator FadeOut()
    {
        float alpha = 1f;
        _isInFade = true;
        
        DisableStuff();
        
        while (true)
        {
            if (alpha > 0f)
            {
                _rootObject.renderer.material.SetColor("_Color", new Color(0f, 0f, 0f, alpha));
                yield return null;
            }
            else
            {
                _rootObject.renderer.material.SetColor("_Color", new Color(0f, 0f, 0f, 0f));
                PostFadeOut();
                Destroy(gameObject);
                _isInFade = false;
                yield break;
            }
            alpha -= Time.deltaTime * FADE_SPEED;
        }
    }
}
