/// <summary>
/// Stars lit in the current level; LevelDummyHolder zeroes it when GameScene starts and each
/// StarObject adds one on its first activation.
/// </summary>
public static class StarsManager
{
	public static int StarsCount;
}
