/// <summary>
/// Phase of a gamepad button press, listed from UNCONFIGURED through BEGIN and PRESSED to END.
/// </summary>
public enum GamepadPressState
{
	UNCONFIGURED,
	BEGIN,
	PRESSED,
	END
}
