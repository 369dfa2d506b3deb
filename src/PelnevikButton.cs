/*
 * A button that swaps between its "on" and "off" body children and forwards actions to a target
 * object by method name through SendMessage. A touch calls the down method, then the up method. A
 * gamepad press goes through OnPressed to PressByController, which sends helperMethod, else the
 * down method, else the up method. The selected gamepad button is shared through
 * PopupManager.selectedButton, so selecting one deselects the previous one. When reactionTime is
 * above zero, holding a touch sends helperMethod once that time has passed.
 */
using UnityEngine;
using System;
using System.Linq;

public class PelnevikButton : CustomBehaviour
{
	/// <summary>
	/// Hold time in seconds before Update sends helperMethod; zero or below turns the hold action
	/// off.
	/// </summary>
	public float reactionTime = -1f;
	public bool playSound = true;

	public GamepadButtonControl gamepadControl;
	public bool selectedByGamepadBtDefault;
	public bool notSelectableByGamepad;

    public GameObject target;
    public string invokeOnDown;
    public string invokeOnUp;
    /// <summary>
    /// Preferred method for gamepad presses, and the one sent after a hold.
    /// </summary>
    public string helperMethod;

    protected GameObject buttonOn;
    protected GameObject buttonOff;
    protected GameObject selector;

    private float _startTouchTime;
    /// <summary>
    /// True from a press until OnAction or OnFree, and it gates both the hold timer and gamepad
    /// presses.
    /// </summary>
    private bool _isInAction;

    public event Action OnAction_Event;
	
    private static readonly float GAMEPAD_PRESS_DELAY = 0.1f;

    public void Awake()
    {
        // Both body children are required, because First() throws when no child has the name. The
        // selector child is optional.
        Transform[] children = transform.GetAllChildren();
        buttonOff = (from x in children where x.name == "button_body" select x).First().gameObject;
        buttonOn = (from x in children where x.name == "button_body_ON" select x).First().gameObject;

        Transform selTransform = transform.FindChild("button_selector");
        if (selTransform != null)
        {
            selector = selTransform.gameObject;
            selector.SetActive(false);
        }
    }

    private void SetSelectorVisible(bool state)
    {
        if (selector != null && !notSelectableByGamepad) {
            selector.SetActive(state);
        }
    }


    #region Events to click things

    public void OnTouchDown()
    {
        _isInAction = true;
        
        // An empty method name skips the call but the button still lights up.
        if (invokeOnDown != string.Empty)
            OnAction(invokeOnDown);

        SwitchButtonOn(true);
        _startTouchTime = Time.time;
    }

    public void OnTouchUp()
    {
        if (invokeOnUp != string.Empty)
            OnAction(invokeOnUp);

        if (playSound)
            SoundManager.PlaySound("Button");

        SwitchButtonOn(false);
    }

    #endregion

    #region Gamepad Events

    /// <summary>
    /// Ignored while a touch action is pending or the object is inactive in the hierarchy.
    /// </summary>
    public void OnPressed()
    {
        if (!_isInAction && gameObject.activeInHierarchy)
            PressByController();
    }

    public void Select()
    {
        if (notSelectableByGamepad) {
            return;
        }
        // The old button is deselected first so its selector hides. Deselect clears the shared
        // field only if it still points at that button, and this button then takes its place.
        PelnevikButton previousButton = PopupManager.selectedButton;
        if (previousButton != null) {
            previousButton.Deselect();
        }
        PopupManager.selectedButton = this;
        SetSelectorVisible(true);        
    }
	
    public void Deselect()
    {
        if (notSelectableByGamepad) {
            return;
        }
        SetSelectorVisible(false);
        if (PopupManager.selectedButton == this) {
            PopupManager.selectedButton = null;            
        }
    }

    private void PressByController()
    {		
        _isInAction = true;
        SwitchButtonOn(true);

        if (playSound)
            SoundManager.PlaySound("Button");

        if (helperMethod != null && helperMethod.Length > 0)
        {
            OnAction(helperMethod);
        }
        else if (invokeOnDown != string.Empty)
        {
            OnAction(invokeOnDown);
        }
        else if (invokeOnUp != string.Empty)
        {
            OnAction(invokeOnUp);
        }

        SwitchButtonOn(false);
    }

    #endregion

    #region Reactions

    private void Update()
    {
        // For example, with reactionTime 0.5 a touch held for more than 0.5 s sends helperMethod.
        // OnAction clears _isInAction, so the hold fires only once per press.
        if (_isInAction && reactionTime > 0)
            if (Time.time - _startTouchTime > reactionTime)
            {
                OnAction(helperMethod);
            }
    }

    /// <summary>
    /// Cancels a pending hold and resets the visuals without sending anything.
    /// </summary>
    public void OnFree()
    {
        SwitchButtonOn(false);
        _isInAction = false;
    }

    /// <summary>
    /// Clears the pending flag, then sends the message with DontRequireReceiver, so a target
    /// without that method is skipped silently. It then resets the visuals and raises
    /// OnAction_Event.
    /// </summary>
    private void OnAction(string method)
    {
        _isInAction = false;
        if (target != null) {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        } else {
            Debug.LogError("Target is null!");
        }

        SwitchButtonOn(false);

        if (OnAction_Event != null)
            OnAction_Event();
    }
    #endregion

    #region private methods

    private void SwitchButtonOn(bool on)
    {
        if (buttonOn != null)
            buttonOn.gameObject.SetActive(on);

        if (buttonOff != null)
            buttonOff.gameObject.SetActive(!on);
    }

    public enum ReactionType
    {
        UP,
        DOWN
    }

    #endregion
}
