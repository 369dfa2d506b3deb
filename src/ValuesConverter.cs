/// <summary>
/// Names built from game values.
/// </summary>
public static class ValuesConverter
{
	// World and level are 1-based; the name is also the level's scene name.
	public static string LevelName(int world, int level)
	{
		return "Level_" + world + "_" + level;
	}
}
