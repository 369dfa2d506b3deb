/*
 * Keeps a stack of open popups, newest at index 0, instantiating each from a prefab named after
 * its PopupTypes value. Opening a popup disables those under it, and hiding one re-enables and
 * refreshes the new top. PopupFirstShownEvent fires true when the stack goes from empty to one,
 * and false when hiding empties it. A scene start closes everything, and gamepad input goes to the
 * top popup while one is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : NonScriptableSingleton<PopupManager>
{  
	// Public VARIABLES ----------------------------------------------------
	public static System.Action<bool> PopupFirstShownEvent;
	/// <summary>
	/// Static and set from outside; PressSelectedButton presses it whenever a popup is open.
	/// </summary>
	public static PelnevikButton selectedButton;
	
	// Private VARIABLES ---------------------------------------------------
	private bool _isFading = false;
	private List<PopupBase> _activePopups = new List<PopupBase>();
	private Vector3 _popupPos = new Vector3(0, 400f, 0);
	private float _stepHeight = 40f;
	
	// Constructor ---------------------------------------------------------
	public PopupManager()
	{
		// Subscribed once in the constructor, so the instance reacts to scene starts and gamepad
		// popup events for its whole life.
		SceneLoader.StartScene_Event += SceneLoadHandler;
		GamepadController.GamePadButtonsPopup_Event += GamepadButtonsHandler;
		GamepadController.GamePadAxisPopup_Event += GamepadAxisHandler;
	}
	
	// Properties ----------------------------------------------------------
	public bool isPopup
	{
		get
		{			
			return _activePopups.Count > 0;
		}
	}
	
	public PopupBase currentPopup
	{
		get
		{			
			if(isPopup)
			{
				return _activePopups[0];	
			}
			
			return null;
		}
	}
	
	public bool isFading
	{
		get
		{			
			return _isFading;
		}
		set
		{			
			_isFading = value;
		}
	}
	// Public METHODS ------------------------------------------------------
	public PopupBase ShowPopup(PopupTypes popupType, bool withFade = true)
	{
		Vector3 position = _popupPos;		
		// Each stacked popup spawns 40 units higher: with two already open, the third appears at y
		// = 400 + 2 * 40 = 480.
		position.y += _activePopups.Count * _stepHeight;		
		GameObject popupObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Popups/" + popupType), position, Quaternion.identity);
		PopupBase popup = popupObject.GetComponent<PopupBase>();
		// Open runs before the insert, so during Open the stack still lists only the earlier
		// popups.
		popup.Open(withFade);
		
		_activePopups.Insert(0, popup);		
		
		// Every popup below the new top is disabled, not just the previous one.
		if(_activePopups.Count > 1)
		{			
			for(int i = 1; i < _activePopups.Count; i++)
			{
				_activePopups[i].DisableStuff();
			}
		}		
		else
		{
			if(PopupFirstShownEvent != null) PopupFirstShownEvent(true);
		}
		
		return popup;
	}

	public PopupBase ShowPopup(PopupTypes popupType, Dictionary<string, string> args, bool withFade = true)
	{
		PopupBase popup = ShowPopup(popupType, withFade);
		// Args are parsed after the popup is opened and already on top of the stack.
		popup.ParseArgs(args);
		return popup;
	}
	
	public PopupBase ShowPopup(PopupTypes popupType, object[] args, bool withFade = true)
	{
		PopupBase popup = ShowPopup(popupType, withFade);
		popup.ParseArgs(args);
		return popup;
	}
	
	public PopupBase ShowFailPopup(FailPopupTypes popupType, bool withFade = true)
	{
		PopupBase popup = ShowPopup(PopupTypes.FAIL, withFade);
		(popup as FailPopup).SetUp(popupType);
		return popup;
	}
	
	public void HidePopup(PopupBase popup)
	{
		// Removal comes before Close, so code run from Close sees the remaining stack; a popup not
		// in the list is still closed.
		_activePopups.Remove(popup);
		popup.Close();		
		if(_activePopups.Count > 0)
		{
			_activePopups[0].EnableStuff();
			_activePopups[0].RefreshGUI();
		}
		else
		{
			if(PopupFirstShownEvent != null) PopupFirstShownEvent(false);
		}
	}
	
	public void HideCurrentPopup()
	{
		if(isPopup)
		{
			HidePopup(_activePopups[0]);
		}
	}
	
	public void CloseAll()
	{	
		// Unlike HidePopup, this closes each popup with Close(false), re-enables nothing and does
		// not raise PopupFirstShownEvent.
		while(_activePopups.Count > 0)
		{
			PopupBase popup = _activePopups[0];
			_activePopups.RemoveAt(0);
			popup.Close(false);
		}
	}
	
	// Private METHODS -----------------------------------------------------	
	private void SceneLoadHandler(SceneType cur, SceneType prev)
	{
		CloseAll();
	}	
	
	
	
	private void GamepadAxisHandler(GamepadAxisState ctrl)
	{
		if(!isPopup)
			return;
		
			Vector2 direction = ctrl.direction;
			
			GamepadPressState pressed = ctrl.pressed;		
			// The d-pad and left stick act the same: the start of a press moves the selection in
			// the normalized direction, and other states or controls are ignored.
			switch(ctrl.control)
			{	
				case GamepadAxisControl.DPAD:
					{
						if(pressed == GamepadPressState.BEGIN)
						{
							this.currentPopup.SelectNextButton(direction.normalized);
						}
					}
					break;
				
				case GamepadAxisControl.ANALOG_LEFT:
					{
						if(pressed == GamepadPressState.BEGIN && this.isPopup)
						{
						this.currentPopup.SelectNextButton (direction.normalized);
						}
					}
					break;
					
				default:
					break;
			}
	}
	
	private void GamepadButtonsHandler(GamepadButtonState state)
	{
		if(!isPopup)
			return;
			
		GamepadPressState pressed = state.pressed;
		
		switch(state.control)
		{			
			case GamepadButtonControl.BUTTON_DOWN:
				{
					if(pressed == GamepadPressState.BEGIN)
					{
						PressSelectedButton();
					}
				} break;
				
			case GamepadButtonControl.BUTTON_RIGHT:
				{
					if(pressed == GamepadPressState.BEGIN)
					{
						PopupBase popup = NonScriptableSingleton<PopupManager>.instance.currentPopup;
							
						// BUTTON_RIGHT on the main menu popup stacks the EXIT popup; on any other
						// popup the press is forwarded to that popup.
						if(popup != null && popup is MainMenuPopup)
						{
							NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.EXIT);
						}
						else
						{
							this.currentPopup.PressButton(GamepadButtonControl.BUTTON_RIGHT);
						}
					}
				} break;	
				
			default:
				break;
		}
	}	
	
	public void PressSelectedButton()
	{
		if(isPopup && selectedButton != null)
		{
			selectedButton.OnPressed();
		}
	}
}
