using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saved progress over PlayerPrefs. World and level indices are zero-based. Settings (sound, music,
/// language, quality), the rate prompt answer and the paid unlock are kept by their own keys and
/// survive ClearProgress.
/// </summary>
public static class SaveManager
{
	#region Public.
	/// <summary>
	/// PlayerPrefs reads its file on first use, so nothing needs preparing before the first read.
	/// </summary>
	public static void Init()
	{
	}

	/// <summary>
	/// Deletes every progress key: level states, stars, times, energy, fireflies, launches, world
	/// completion, achievements and the achievement objects. The paid unlock is a purchase and stays.
	/// </summary>
	public static void ClearProgress()
	{
		for (int world = 0; world < PlayerProfile.WORLDS_AMOUNT; world++)
		{
			PlayerPrefs.DeleteKey(WorldKey(world));
			for (int level = 0; level < PlayerProfile.LEVEL_PER_WORLD_AMOUNT; level++)
			{
				PlayerPrefs.DeleteKey(LevelKey(world, level, STATE));
				PlayerPrefs.DeleteKey(LevelKey(world, level, STARS));
				PlayerPrefs.DeleteKey(LevelKey(world, level, TIME));
				PlayerPrefs.DeleteKey(LevelKey(world, level, ENERGY));
				PlayerPrefs.DeleteKey(LevelKey(world, level, FIREFLY));
				PlayerPrefs.DeleteKey(LevelKey(world, level, LAUNCHES));
			}
		}
		PlayerPrefs.DeleteKey(ACHIEVEMENTS_KEY);
		PlayerPrefs.DeleteKey(ACH_OBJECTS_KEY);
		PlayerPrefs.Save();
	}

	public static bool GetUnlockStatus()
	{
		return PlayerPrefs.GetInt(UNLOCK_KEY, 0) == 1;
	}
	public static void SaveUnlockStatus()
	{
		SetInt(UNLOCK_KEY, 1);
	}

	public static bool GetWorldCompleteness(int world)
	{
		return PlayerPrefs.GetInt(WorldKey(world), 0) == 1;
	}
	public static void SaveWorldCompleteness(int world)
	{
		SetInt(WorldKey(world), 1);
	}

	public static LevelState GetLevelCompleteness(int world, int level)
	{
		return (LevelState)PlayerPrefs.GetInt(LevelKey(world, level, STATE), (int)LevelState.CLOSED);
	}
	public static void SaveLevelCompleteness(int world, int level, LevelState state)
	{
		SetInt(LevelKey(world, level, STATE), (int)state);
	}

	public static int GetStarsForLevel(int world, int level)
	{
		return PlayerPrefs.GetInt(LevelKey(world, level, STARS), 0);
	}
	public static void SaveStarsForLevel(int world, int level, int stars)
	{
		SetInt(LevelKey(world, level, STARS), stars);
	}

	/// <summary>
	/// Zero when the level has no saved time.
	/// </summary>
	public static float GetTimeForLevel(int world, int level)
	{
		return PlayerPrefs.GetFloat(LevelKey(world, level, TIME), 0f);
	}
	public static void SaveTimeForLevel(int world, int level, float time)
	{
		PlayerPrefs.SetFloat(LevelKey(world, level, TIME), time);
		PlayerPrefs.Save();
	}

	public static bool GetEnergyState(int world, int level)
	{
		return PlayerPrefs.GetInt(LevelKey(world, level, ENERGY), 0) == 1;
	}
	public static void SaveEnergyState(int world, int level)
	{
		SetInt(LevelKey(world, level, ENERGY), 1);
	}

	public static bool GetFireflyUsed(int world, int level)
	{
		return PlayerPrefs.GetInt(LevelKey(world, level, FIREFLY), 0) == 1;
	}
	public static void SaveFireflyUsed(int world, int level)
	{
		SetInt(LevelKey(world, level, FIREFLY), 1);
	}

	public static int GetLevelLaunchAmount(KeyValuePair<int, int> level)
	{
		return PlayerPrefs.GetInt(LevelKey(level.Key, level.Value, LAUNCHES), 0);
	}
	public static void SaveLevelLaunchAmount(KeyValuePair<int, int> level, int amount)
	{
		SetInt(LevelKey(level.Key, level.Value, LAUNCHES), amount);
	}

	/// <summary>
	/// True once the level object with this guid has counted towards its achievement.
	/// </summary>
	public static bool GetAchObjectState(string guid)
	{
		return ReadList(ACH_OBJECTS_KEY).Contains(guid);
	}
	public static void SaveAchObjectState(string guid)
	{
		List<string> guids = ReadList(ACH_OBJECTS_KEY);
		if (!guids.Contains(guid))
		{
			guids.Add(guid);
			WriteList(ACH_OBJECTS_KEY, guids);
		}
	}

	/// <summary>
	/// Steps made towards an achievement; it is done when they reach its required count.
	/// </summary>
	public static int GetAchievementProgress(string id)
	{
		foreach (string entry in ReadList(ACHIEVEMENTS_KEY))
		{
			string[] pair = entry.Split(':');
			if (pair[0] == id)
				return int.Parse(pair[1]);
		}
		return 0;
	}
	public static void SaveAchievementProgress(string id, int progress)
	{
		List<string> entries = ReadList(ACHIEVEMENTS_KEY);
		entries.RemoveAll(e => e.Split(':')[0] == id);
		entries.Add(id + ":" + progress);
		WriteList(ACHIEVEMENTS_KEY, entries);
	}
	#endregion

	#region Private.
	private const string UNLOCK_KEY = "Unlock";
	// Achievements as "id:progress" entries and achievement-object guids, each list in one key so
	// ClearProgress can delete them without knowing the ids.
	private const string ACHIEVEMENTS_KEY = "Achievements";
	private const string ACH_OBJECTS_KEY = "AchObjects";

	private const string STATE = "State";
	private const string STARS = "Stars";
	private const string TIME = "Time";
	private const string ENERGY = "Energy";
	private const string FIREFLY = "Firefly";
	private const string LAUNCHES = "Launches";

	private static string WorldKey(int world)
	{
		return "World" + world + "_Done";
	}

	private static string LevelKey(int world, int level, string field)
	{
		return "Level" + world + "_" + level + "_" + field;
	}

	private static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	private static List<string> ReadList(string key)
	{
		List<string> res = new List<string>();
		foreach (string entry in PlayerPrefs.GetString(key, string.Empty).Split(';'))
		{
			if (entry != string.Empty)
				res.Add(entry);
		}
		return res;
	}

	private static void WriteList(string key, List<string> entries)
	{
		PlayerPrefs.SetString(key, string.Join(";", entries.ToArray()));
		PlayerPrefs.Save();
	}
	#endregion
}
