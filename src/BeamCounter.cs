/// <summary>
/// Counts the mirrors the beam was reflected by in the current level and reports them to the
/// cumulative reflections achievement when the level is won.
/// </summary>
public class BeamCounter : NonScriptableSingleton<BeamCounter>
{
	#region Private.
	private const string ACHIEVEMENT_ID = "AchReflections";

	private int _reflections;
	#endregion

	#region Public.
	/// <summary>
	/// A level starts with no reflections (LevelDummyHolder).
	/// </summary>
	public void Reset()
	{
		_reflections = 0;
	}

	/// <summary>
	/// A mirror reflected the beam for the first time in this level.
	/// </summary>
	public void CountReflection()
	{
		_reflections++;
	}

	/// <summary>
	/// One achievement step a reflection; the count starts again.
	/// </summary>
	public void ReportAch()
	{
		for (int i = 0; i < _reflections; i++)
		{
			SingleScript<AchievementsManager>.instance.UpdateAchievement(ACHIEVEMENT_ID);
		}
		_reflections = 0;
	}
	#endregion
}
