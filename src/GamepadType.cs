/// <summary>
/// Two gamepad kinds the input code can tell apart; values count from 0.
/// </summary>
public enum GamepadType
{
	GOOGLETV_DEV,
	PS4
}
