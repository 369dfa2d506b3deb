/*
 * Menu overlay singleton holding the back, next and previous buttons plus the gamepad hints. Show
 * chooses which of them appear from the camera's world view and the current world index. The
 * button callbacks drive CameraController to move, zoom out or open the main menu popup. Gamepad
 * bumpers and the right button are routed through PressByGamepad, which presses a button only when
 * it is usable. Gamepad events are subscribed in Start and released in OnDestroy.
 */
using UnityEngine;

public class MenuGUI : SingleScript<MenuGUI>
{
	public GameObject backButton;
	public GameObject nextButton;
	public GameObject prevButton;
  public GameObject gamepadHintLevels;
  public GameObject gamepadHintWorlds;
  private bool _isShowing = false;

  public bool isShowing {
    get {
      return _isShowing;
    }
  }

	void Awake()
	{
		InitialiseInstance();
	}

  void Start()
  {
    GamepadController.GamePadButtonsInput_Event += GamepadButtonsHandler;
    GamepadController.GamePadAxisInput_Event += GamepadAxisHandler;
  }

  void OnDestroy()
  {
    // Removing the handlers stops the static events from calling into a destroyed object.
    GamepadController.GamePadButtonsInput_Event -= GamepadButtonsHandler;
    GamepadController.GamePadAxisInput_Event -= GamepadAxisHandler;
  }

	void OnBack()
	{
		// In world view, back leaves the menu for the main menu popup. From a level view it only
		// zooms back out.
		if (SingleScript<CameraController>.instance.isWorldView)
		{
			Hide();
			NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.MAIN_MENU, true);
		}
		else
		{
			SingleScript<CameraController>.instance.OutZoom();
		}
	}

	void OnNext()
	{
		SingleScript<CameraController>.instance.MoveToNext();
	}

	void OnPrev()
	{ 
		SingleScript<CameraController>.instance.MoveToPrev();
	}

	public void Hide()
	{
    // Hide clears every element, while Show only ever activates. Show depends on a prior Hide so
    // that stale hints or arrows are not left on screen.
    _isShowing = false;
		backButton.SetActive(false);
		nextButton.SetActive(false);
		prevButton.SetActive(false);
    gamepadHintLevels.SetActive(false);
    gamepadHintWorlds.SetActive(false);
  }

	public void Show()
	{
    _isShowing = true;
		backButton.SetActive(true);
    if (SingleScript<CameraController>.instance.isWorldView)
    {
      gamepadHintWorlds.SetActive(true);
    }
    else
    {
      gamepadHintLevels.SetActive(true);
    }

		// Next appears only for worlds 0 to 3, so world 4 has no next. Prev appears only above
		// world 0.
		if (SingleScript<MainMenuManager>.instance.currentWorldNum < 4 && SingleScript<CameraController>.instance.isWorldView )
		{
			nextButton.SetActive(true);
		}

		if (SingleScript<MainMenuManager>.instance.currentWorldNum > 0 && SingleScript<CameraController>.instance.isWorldView )
		{
			prevButton.SetActive(true);
		}

	}

  void GamepadAxisHandler(GamepadAxisState ctrl)
  {
    GamepadPressState state = ctrl.pressed;

    switch (ctrl.control)
    {
      case GamepadAxisControl.DPAD:
      case GamepadAxisControl.ANALOG_LEFT:
        if (state == GamepadPressState.BEGIN)
        {
        }
        break;
    }
  }

  void GamepadButtonsHandler(GamepadButtonState state)
  {
    GamepadPressState pressed = state.pressed;

    switch (state.control)
    {
      case GamepadButtonControl.BUMPER_RIGHT:
        if (pressed == GamepadPressState.BEGIN)
        {
          PressByGamepad(nextButton);
        }
        break;
      case GamepadButtonControl.BUMPER_LEFT:
        if (pressed == GamepadPressState.BEGIN)
        {
          PressByGamepad(prevButton);
        }
        break;
      case GamepadButtonControl.BUTTON_RIGHT:
        // The gamepad back press is ignored while a CSOpenCutscene instance exists.
        if (pressed == GamepadPressState.BEGIN && CSOpenCutscene.instance == null)
        {
          PressByGamepad(backButton);
        }

        break;
    }
  }

  private void PressByGamepad(GameObject buttonObject)
  {
    // A press is ignored while the camera is changing view or when the button is inactive. That is
    // how hidden arrows swallow bumper presses.
    if (buttonObject != null && !SingleScript<CameraController>.instance.isViewChanging && buttonObject.activeInHierarchy)
    {
      var button = buttonObject.GetComponent<PelnevikButton>();

      if (button != null)
      {
        button.OnPressed();
      }
    }
  }
}
