/// <summary>
/// One achievement of the list: its id, the steps it needs (1 for a one-off) and the steps made.
/// </summary>
public class AchievementDescription
{
	public string name;
	public int required;
	public int progress;

	public bool isDone
	{
		get { return progress >= required; }
	}
}
