using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scores from the profile: a level scores 100 a star plus its time score, one rule for every
/// level (300 for an instant finish, one point less a second, not below 0); a world scores the
/// sum of its levels.
/// </summary>
public class ScoreManager : NonScriptableSingleton<ScoreManager>
{
	#region Private.
	private const float SCORE_PER_STAR = 100f;
	private const float MAX_TIME_SCORE = 300f;

	private int[] _worldScores = new int[PlayerProfile.WORLDS_AMOUNT];
	private bool[] _hasChanged = new bool[PlayerProfile.WORLDS_AMOUNT];
	#endregion

	#region Public.
	/// <summary>
	/// Reads the saved scores, so the first UpdateScore compares with them.
	/// </summary>
	public ScoreManager()
	{
		Load();
	}

	public static float GetScoreForStars(int stars)
	{
		return SCORE_PER_STAR * stars;
	}

	public static float GetScoreForTime(float time, int world, int level)
	{
		return Mathf.Max(0f, MAX_TIME_SCORE - time);
	}

	public static float GetScoreForTime(float time, KeyValuePair<int, int> level)
	{
		return GetScoreForTime(time, level.Key, level.Value);
	}

	/// <summary>
	/// Every world's score, none counted as changed.
	/// </summary>
	public void Load()
	{
		for (int world = 0; world < PlayerProfile.WORLDS_AMOUNT; world++)
		{
			_worldScores[world] = CountWorldScore(world);
			_hasChanged[world] = false;
		}
	}

	public void UpdateScore()
	{
		for (int world = 0; world < PlayerProfile.WORLDS_AMOUNT; world++)
		{
			UpdateScore(world);
		}
	}

	public void UpdateScore(int world)
	{
		int score = CountWorldScore(world);
		_hasChanged[world] = score > _worldScores[world];
		_worldScores[world] = score;
	}

	/// <summary>
	/// Whether the last UpdateScore of this world raised its score.
	/// </summary>
	public bool ScoreHasChanged(int world)
	{
		return _hasChanged[world];
	}
	#endregion

	#region Private.
	private int CountWorldScore(int world)
	{
		LevelStates[] levels = PlayerProfile.GetAllLevelsForWorld(world);
		float score = 0f;
		for (int level = 0; level < levels.Length; level++)
		{
			// A level never finished has no time (float.MaxValue), so no time score.
			score += GetScoreForTime(levels[level].time, world, level) + GetScoreForStars(levels[level].gotStars);
		}
		return (int)score;
	}
	#endregion
}
