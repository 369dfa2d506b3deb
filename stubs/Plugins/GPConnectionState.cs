// Stand-in for the Android Native plugin's Google Play connection states, written for this project from
// the game's callers (AchievmentsPopup).
/// <summary>
/// The first value is the default: not connected.
/// </summary>
public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_CONNECTED,
	STATE_CONNECTING,
	STATE_DISCONNECTED
}
