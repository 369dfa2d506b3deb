/// <summary>
/// State of a level; the order is that of MainMenuLevelItem.stateModels.
/// </summary>
public enum LevelState
{
	CLOSED,
	OPENED,
	COMPLETED
}
