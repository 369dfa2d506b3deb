/// <summary>
/// Which pad input steers: the directional pad, or the left or right analog stick.
/// </summary>
public enum GamepadAxisControl
{
	DPAD,
	ANALOG_LEFT,
	ANALOG_RIGHT
}
