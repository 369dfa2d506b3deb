/// <summary>
/// What the map does after a world was completed.
/// </summary>
public enum OpenWorld
{
	NONE,
	JUST_MOVE,
	MOVE_N_OPEN
}
