/// <summary>
/// Popup kinds; each name is also its prefab name under Prefabs/Popups.
/// </summary>
public enum PopupTypes
{
	ACHIEVMENT,
	ACHIEVMENTS,
	CREDITS,
	EXIT,
	FAIL,
	FIREFLY,
	GAMEPAD_DISCONNECTION,
	G_PLUS,
	LANGUAGE,
	LOADING_WHEEL,
	MAIN_MENU,
	PAUSE,
	PROGRESS,
	PROGRESS_INFO,
	Q_SET,
	RESTORE,
	SETTINGS,
	UNLOCK,
	WIN,
	RATE,
	COMPLETE,
	COMPLETE_GAME
}
