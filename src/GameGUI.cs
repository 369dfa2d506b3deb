/*
 * Drives the in-level HUD. The pause button opens the pause popup. Firefly touches go to a spawner
 * registered by SetFireflySpawner, and an energy label follows FireflyManager's energy event.
 * Awake decides whether fireflies are disabled; if they are, the energy label stays empty and the
 * reminder never plays. The energy and gamepad subscriptions are removed in OnDestroy.
 */
using UnityEngine;

public class GameGUI : SingleScript<GameGUI>
{
    public GameObject fireflyButton;
    public Collider fireflyButtonCollider;
    public GameObject fireflyIcon;

    public GameObject pauseButton;
    public TextMesh fireflyEnergy;

    public ParticleSystem fireflyReminder;

    private FireflySpawner _spawner;
    private bool _fireflyDisabled = false;

    private void Awake()
    {
        // Destroy takes effect at the end of the frame, so the button can still be deactivated
        // later in this Awake.
        Destroy(fireflyButton);
        InitialiseInstance();
        // Fireflies are disabled only when profile entry [0][6] is not completed, fireflies are
        // not otherwise available, and the current level is below 6.
        if (PlayerProfile.instance[0][6].levelState != LevelState.COMPLETED && !FireflyManager.isFireflyAvailable)
        {
            if (PlayerProfile.currentLevel.Value < 6)
            {
                _fireflyDisabled = true;
                fireflyButton.SetActive(false);
            }
        }
    }

	private void Start()
	{

        GamepadController.GamePadButtonsInput_Event += GamepadButtonsHandler;
	}

    public void SetFireflySpawner(FireflySpawner spawner)
    {
        // Aligns the spawner with the button in x and z, keeping its own height; Awake has
        // destroyed the button, and then the spawner stays where it is.
        if (fireflyButton != null)
            spawner.transform.position = new Vector3(fireflyButton.transform.position.x, spawner.transform.position.y, fireflyButton.transform.position.z);
        _spawner = spawner;
        // When fireflies are disabled the handler is never added; removing an absent handler in
        // OnDestroy does nothing in C#.
        if (!_fireflyDisabled)
        {
            fireflyEnergy.text = FireflyManager.instance.energy.ToString();
            FireflyManager.UpdateEnergy_Event += UpdateEnergyLabel;
        }
        else
        {
            fireflyEnergy.text = string.Empty;
        }
    }

    private void OnDestroy()
    {
        FireflyManager.UpdateEnergy_Event -= UpdateEnergyLabel;

        GamepadController.GamePadButtonsInput_Event -= GamepadButtonsHandler;
    }

    public void OnPause()
    {
        PopupManager.instance.ShowPopup(PopupTypes.PAUSE, true);
    }

    /// <summary>
    /// Needs SetFireflySpawner to have run first, since _spawner is set only there.
    /// </summary>
    public void OnFirefly()
    {
        HideReminder();
        _spawner.OnTouch();
    }

    public void OnFireflyUp()
    {
        _spawner.OnTouchUp();
    }

    public void HideFirefly(bool hide)
    {
        fireflyIcon.SetActive(!hide);
    }

    public void ShowReminder()
    {
        if (!_fireflyDisabled)
        {
            fireflyReminder.Play();
        }
    }

    public void HideReminder()
    {
        fireflyReminder.Stop();
    }

    private void UpdateEnergyLabel()
    {
        fireflyEnergy.text = FireflyManager.instance.energy.ToString();
    }
    
    private void GamepadButtonsHandler(GamepadButtonState state)
    { 
        GamepadPressState pressState = state.pressed;
        switch (state.control)
        {
            case GamepadButtonControl.BUTTON_UP:
                if (pressState == GamepadPressState.BEGIN)
                { 
                }
                break;

            case GamepadButtonControl.BUTTON_RIGHT:
                if (pressState == GamepadPressState.BEGIN)
                { 
                }
                break;

            default:
                break;
        }
    }
	/// <summary>
	/// Presses only objects that are active in the hierarchy and carry a PelnevikButton; null or
	/// inactive objects are ignored.
	/// </summary>
	private void PressByGamepad(GameObject buttonObject)
	{
        if (buttonObject != null && buttonObject.activeInHierarchy)
        {
            PelnevikButton btn = buttonObject.GetComponent<PelnevikButton>();
            if(btn != null)
                btn.OnPressed();
        }
	}
}
