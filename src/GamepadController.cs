/*
 * Polls the pad every frame through Unity's legacy Input API, using a table that maps logical
 * controls to input names, and turns the readings into events. Update first rebuilds the static
 * current lists of active axes and buttons. It then compares them with the previous frame's lists
 * to label each control BEGIN, PRESSED or END, and finally copies current into previous. While
 * PopupManager reports a popup, each event goes to the popup variant instead of the normal one. A
 * coroutine started in Awake separately checks every two seconds whether any named joystick is
 * present and reports it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamepadController : SingleScript<GamepadController>
{
    /// <summary>
    /// Gameplay listeners receive every active or released control here each frame while no popup
    /// is showing; states arrive as fresh objects built in ProcessGamepadInput.
    /// </summary>
    public static event System.Action<GamepadButtonState> GamePadButtonsInput_Event;
    public static event System.Action<GamepadAxisState> GamePadAxisInput_Event;

    /// <summary>
    /// Same payloads as the gameplay events, raised instead of them while
    /// PopupManager.instance.isPopup is true.
    /// </summary>
    public static event System.Action<GamepadButtonState> GamePadButtonsPopup_Event;
    public static event System.Action<GamepadAxisState> GamePadAxisPopup_Event;

    // Gamepad connection event.
    public static event System.Action<bool> GamePadConnectionEvent;

    /// <summary>
    /// Dead zone for raw axis values: a stick counts as active only when its vector length exceeds
    /// 0.2, and a D-pad direction only when one component's absolute value does. For example (0.1,
    /// 0.15) has length about 0.18 and is dropped.
    /// </summary>
    private static readonly float AXIS_THRESHOLD = 0.2f;
    /// <summary>
    /// Seconds the connection coroutine waits between checks.
    /// </summary>
    private static readonly float GAMEPAD_CHECK_INTERVAL = 2f;

    /// <summary>
    /// Static, so every reader shares one connection flag, which only CheckGamepadConnection
    /// updates.
    /// </summary>
    private static bool _isGamepadConnected = false;
    /// <summary>
    /// When false, Update neither polls nor processes, so the previous-frame lists keep their last
    /// contents and a release during the pause is reported as END on the first active frame.
    /// </summary>
    private static bool _isActive = true;

    private List<string> _activeGamepads = new List<string>();

    /// <summary>
    /// Per pad type, the axis or button name passed unchanged to Input.GetAxisRaw or
    /// Input.GetButton for each logical control. Every control read in UpdateGamepadInput must have
    /// an entry in the selected table, or the lookup throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<GamepadType, Dictionary<GamePadControls, string>> gamePadMappingDB = new Dictionary<GamepadType, Dictionary<GamePadControls, string>>()
    {
        {   GamepadType.GOOGLETV_DEV,   
			new Dictionary<GamePadControls, string>()
			{
				{   GamePadControls.DPAD_HORIZONTAL,		"5th axis"},
				{   GamePadControls.DPAD_VERTICAL,		"6th axis"},
				{   GamePadControls.ANALOG_LEFT_HORIZONTAL,	"X axis" },
				{   GamePadControls.ANALOG_LEFT_VERTICAL,	"Y axis" },
				{   GamePadControls.ANALOG_LEFT_BUTTON,	"joystick button 10"},
				{   GamePadControls.ANALOG_RIGHT_HORIZONTAL,	"3rd axis" },
				{   GamePadControls.ANALOG_RIGHT_VERTICAL,	"4th axis" },
				{   GamePadControls.ANALOG_RIGHT_BUTTON,	"joystick button 11"},
				{   GamePadControls.TRIGGER_LEFT,		"joystick button 6"},
				{   GamePadControls.BUMPER_LEFT,		"joystick button 4"},
				{   GamePadControls.TRIGGER_RIGHT,		"joystick button 7"},
				{   GamePadControls.BUMPER_RIGHT,		"joystick button 5"},
				{   GamePadControls.BUTTON_LEFT,		"joystick button 0"},
				{   GamePadControls.BUTTON_RIGHT,		"joystick button 2"},
				{   GamePadControls.BUTTON_UP,		"joystick button 3"},
				{   GamePadControls.BUTTON_DOWN,		"joystick button 1"},
				{   GamePadControls.BACK,				"joystick button 8"},
				{   GamePadControls.START,		        "joystick button 9"}
			}
        },

        { GamepadType.PS4, 
			new Dictionary<GamePadControls, string> () 
			{
				{   GamePadControls.DPAD_HORIZONTAL,	    "5th axis"},
				{   GamePadControls.DPAD_VERTICAL,		"6th axis"},
				{   GamePadControls.ANALOG_LEFT_HORIZONTAL,	"X axis" },
				{   GamePadControls.ANALOG_LEFT_VERTICAL,	"Y axis" },
				{   GamePadControls.ANALOG_LEFT_BUTTON,	"joystick button 8"},
				{   GamePadControls.ANALOG_RIGHT_HORIZONTAL,	"3rd axis" },
				{   GamePadControls.ANALOG_RIGHT_VERTICAL,	"4th axis" },
				{   GamePadControls.ANALOG_RIGHT_BUTTON,	"joystick button 9"},
				{   GamePadControls.TRIGGER_LEFT,		"joystick button 6"},
				{   GamePadControls.BUMPER_LEFT,		"joystick button 4"},
				{   GamePadControls.TRIGGER_RIGHT,		"joystick button 7"},
				{   GamePadControls.BUMPER_RIGHT,		"joystick button 5"},
				{   GamePadControls.BUTTON_LEFT,		"joystick button 2"},
				{   GamePadControls.BUTTON_RIGHT,		"joystick button 1"},
				{   GamePadControls.BUTTON_UP,		"joystick button 3"},
				{   GamePadControls.BUTTON_DOWN,		"joystick button 0"},
				{   GamePadControls.BACK,				"joystick button 8"},
				{   GamePadControls.START,		        "joystick button 9"}
			}
        }
    };

    /// <summary>
    /// Selected layout, set to the GOOGLETV_DEV table when the class initialises; assigning a
    /// different dictionary here changes every read from the next polled frame on.
    /// </summary>
    public static Dictionary<GamePadControls, string> gamePadMapping = gamePadMappingDB[GamepadType.GOOGLETV_DEV];

    /// <summary>
    /// Rebuilt from empty on each polled frame; holds one entry per held button or active D-pad
    /// direction.
    /// </summary>
    public static List<GamepadButtonState> curButtonsInput = new List<GamepadButtonState>();
    /// <summary>
    /// Snapshot of the previous polled frame, used to tell a new press (BEGIN) from a held one
    /// (PRESSED) and to detect releases (END).
    /// </summary>
    public static List<GamepadButtonState> prevButtonsInput = new List<GamepadButtonState>();

    public static List<GamepadAxisState> curAxisInput = new List<GamepadAxisState>();
    public static List<GamepadAxisState> prevAxisInput = new List<GamepadAxisState>();

    /// <summary>
    /// Scratch vector reused for all three axis pairs; Vector2 is a struct, so each
    /// GamepadAxisState receives its own copy and later writes don't change states already added.
    /// </summary>
    private Vector2 _analogDir = Vector2.zero;
    private float axisInput;

    public static bool isGamepadConnected
    {
        get
        {
            return _isGamepadConnected;
        }
    }

    public static bool isActive
    {
        set
        {
            _isActive = value;
        }

        get
        {
            return _isActive;
        }
    }

    void Awake()
    {
        // The first check runs at once inside StartCoroutine; later ones follow every
        // GAMEPAD_CHECK_INTERVAL seconds.
        StartCoroutine(CheckGamepadConnectionCor());
    }

    void Update()
    {
        if (!_isActive) return;

        // Order matters: processing compares the lists this call has just rebuilt with last
        // frame's, and then overwrites last frame's.
        UpdateGamepadInput();
        ProcessGamepadInput();
    }

    IEnumerator CheckGamepadConnectionCor()
    {
        while (true)
        {
            CheckGamepadConnection();
            yield return new WaitForSeconds(GAMEPAD_CHECK_INTERVAL);
        }
    }

    private void CheckGamepadConnection()
    {
        List<string> deviceNames = new List<string>(Input.GetJoystickNames());
        // An unplugged pad can leave an empty name in the list, so only a named entry counts as
        // connected.
        bool connected = deviceNames.Exists(deviceName => !string.IsNullOrEmpty(deviceName));

        // True is reported only on the change from disconnected to connected, but false is
        // reported on every check while nothing is connected, so listeners get a repeated false
        // every two seconds.
        if (connected && !_isGamepadConnected)
        {
            _isGamepadConnected = connected;

            if (GamePadConnectionEvent != null)
                GamePadConnectionEvent(true);
        }
        else if (!connected)
        {
            _isGamepadConnected = connected;

            if (GamePadConnectionEvent != null)
                GamePadConnectionEvent(false);
        }
    }

    private void UpdateGamepadInput()
    {
        curAxisInput.Clear();
        curButtonsInput.Clear();

        // Raw values skip Unity's input smoothing, so the pair reflects the device state of this
        // frame.
        _analogDir.x = Input.GetAxisRaw(gamePadMapping[GamePadControls.DPAD_HORIZONTAL]);
        _analogDir.y = Input.GetAxisRaw(gamePadMapping[GamePadControls.DPAD_VERTICAL]);

        // The test uses the vector length, so a diagonal such as (0.15, 0.15), length about 0.21,
        // counts even though neither component passes on its own.
        if (_analogDir.magnitude > AXIS_THRESHOLD)
        {
            curAxisInput.Add(new GamepadAxisState(GamepadAxisControl.DPAD, _analogDir, GamepadPressState.UNCONFIGURED));
        }

        _analogDir.x = Input.GetAxisRaw(gamePadMapping[GamePadControls.ANALOG_LEFT_HORIZONTAL]);
        _analogDir.y = Input.GetAxisRaw(gamePadMapping[GamePadControls.ANALOG_LEFT_VERTICAL]);

        if (_analogDir.magnitude > AXIS_THRESHOLD)
        {
            curAxisInput.Add(new GamepadAxisState(GamepadAxisControl.ANALOG_LEFT, _analogDir, GamepadPressState.UNCONFIGURED));
        }

        _analogDir.x = Input.GetAxisRaw(gamePadMapping[GamePadControls.ANALOG_RIGHT_HORIZONTAL]);
        _analogDir.y = Input.GetAxisRaw(gamePadMapping[GamePadControls.ANALOG_RIGHT_VERTICAL]);

        if (_analogDir.magnitude > AXIS_THRESHOLD)
        {
            curAxisInput.Add(new GamepadAxisState(GamepadAxisControl.ANALOG_RIGHT, _analogDir, GamepadPressState.UNCONFIGURED));
        }

        // Convert axis input (dpad) to ANALOG BUTTONS!
        axisInput = Input.GetAxisRaw(gamePadMapping[GamePadControls.DPAD_HORIZONTAL]);
        if (Mathf.Abs(axisInput) > AXIS_THRESHOLD)
        {
            // Values within ±0.2 were filtered out above, so a positive value here means beyond
            // 0.2 and a negative one below -0.2.
            if (axisInput > 0)
            {
                curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.DPAD_HORIZONTAL_POS, GamepadPressState.UNCONFIGURED));
            }
            else
            {
                curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.DPAD_HORIZONTAL_NEG, GamepadPressState.UNCONFIGURED));
            }
        }

        axisInput = Input.GetAxisRaw(gamePadMapping[GamePadControls.DPAD_VERTICAL]);
        if (Mathf.Abs(axisInput) > AXIS_THRESHOLD)
        {
            if (axisInput > 0)
            {
                curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.DPAD_VERTICAL_POS, GamepadPressState.UNCONFIGURED));
            }
            else
            {
                curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.DPAD_VERTICAL_NEG, GamepadPressState.UNCONFIGURED));
            }
        }

        // Each held face, stick, shoulder and menu button adds one entry; the order of these
        // checks is the order in which their events fire within a frame.
        if (Input.GetButton(gamePadMapping[GamePadControls.BUTTON_UP]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.BUTTON_UP, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.BUTTON_DOWN]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.BUTTON_DOWN, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.BUTTON_LEFT]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.BUTTON_LEFT, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.BUTTON_RIGHT]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.BUTTON_RIGHT, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.ANALOG_LEFT_BUTTON]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.ANALOG_LEFT_BUTTON, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.ANALOG_RIGHT_BUTTON]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.ANALOG_RIGHT_BUTTON, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.BUMPER_LEFT]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.BUMPER_LEFT, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.BUMPER_RIGHT]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.BUMPER_RIGHT, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.TRIGGER_LEFT]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.TRIGGER_LEFT, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.TRIGGER_RIGHT]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.TRIGGER_RIGHT, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.START]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.START, GamepadPressState.UNCONFIGURED));
        }

        if (Input.GetButton(gamePadMapping[GamePadControls.BACK]))
        {
            curButtonsInput.Add(new GamepadButtonState(GamepadButtonControl.BACK, GamepadPressState.UNCONFIGURED));
        }
    }

    private void ProcessGamepadInput()
    {
        GamepadPressState pressed = GamepadPressState.PRESSED;

        foreach (GamepadAxisState curInput in curAxisInput)
        {
            pressed = GamepadPressState.PRESSED;
            // A control counts as new when last frame's list has no entry for it; matching is by
            // control only, so a stick that changes direction while held stays PRESSED.
            if (prevAxisInput.Exists(x => x.control == curInput.control) == false) pressed = GamepadPressState.BEGIN;

            // Routing is decided per frame, so a control pressed before a popup opens can get
            // BEGIN on the gameplay event and END on the popup event.
            if (PopupManager.instance.isPopup)
            {
                if (GamePadAxisPopup_Event != null)
                    GamePadAxisPopup_Event(new GamepadAxisState(curInput.control, curInput.direction, pressed));
            }
            else
            {
                if (GamePadAxisInput_Event != null)
                    GamePadAxisInput_Event(new GamepadAxisState(curInput.control, curInput.direction, pressed));
            }
        }

        // Releases: controls present last frame but absent now get END, carrying last frame's
        // direction since no current value exists.
        foreach (GamepadAxisState prevInput in prevAxisInput)
        {
            if (curAxisInput.Exists(x => x.control == prevInput.control) == false)
            {
                pressed = GamepadPressState.END;

                if (PopupManager.instance.isPopup)
                {
                    if (GamePadAxisPopup_Event != null)
                        GamePadAxisPopup_Event(new GamepadAxisState(prevInput.control, prevInput.direction, pressed));
                }
                else
                {
                    if (GamePadAxisInput_Event != null)
                        GamePadAxisInput_Event(new GamepadAxisState(prevInput.control, prevInput.direction, pressed));
                }
            }
        }

        // Buttons follow the same BEGIN, PRESSED and END rules as the axes, after all axis events
        // of the frame.
        foreach (GamepadButtonState curInput in curButtonsInput)
        {
            pressed = GamepadPressState.PRESSED;
            if (prevButtonsInput.Exists(x => x.control == curInput.control) == false) pressed = GamepadPressState.BEGIN;

            if (PopupManager.instance.isPopup)
            {
                if (GamePadButtonsPopup_Event != null)
                    GamePadButtonsPopup_Event(new GamepadButtonState(curInput.control, pressed));
            }
            else
            {
                if (GamePadButtonsInput_Event != null)
                    GamePadButtonsInput_Event(new GamepadButtonState(curInput.control, pressed));
            }
        }

        foreach (GamepadButtonState prevInput in prevButtonsInput)
        {
            if (curButtonsInput.Exists(x => x.control == prevInput.control) == false)
            {
                pressed = GamepadPressState.END;

                if (PopupManager.instance.isPopup)
                {
                    if (GamePadButtonsPopup_Event != null)
                        GamePadButtonsPopup_Event(new GamepadButtonState(prevInput.control, pressed));
                }
                else
                {
                    if (GamePadButtonsInput_Event != null)
                        GamePadButtonsInput_Event(new GamepadButtonState(prevInput.control, pressed));
                }
            }
        }

        // Copies into new lists so the Clear at the start of the next UpdateGamepadInput empties
        // only the current lists and leaves this snapshot intact.
        prevButtonsInput = new List<GamepadButtonState>(curButtonsInput.ToArray());
        prevAxisInput = new List<GamepadAxisState>(curAxisInput.ToArray());
    }
}
