/// <summary>
/// Saved progress of one level.
/// </summary>
public class LevelStates
{
	public LevelState levelState;
	public int gotStars;
	public float time;
	public bool flyHarvested;
}
