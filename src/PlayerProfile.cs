/*
 * Loads each world's level states, stars and best times from SaveManager when constructed and
 * keeps them in per-world arrays. Completing a level updates memory and SaveManager together.
 * Static properties reach the data through instance and derive totals from cached per-world star
 * sums. A world above index 0 opens when the previous world is complete and enough stars are
 * collected, or when the donate flag is set; completing levels can open further worlds during
 * play.
 */
using System.Collections.Generic;
using System.Linq;

public class PlayerProfile : NonScriptableSingleton<PlayerProfile>
{
    /// <summary>
    /// Star thresholds are cumulative across worlds: GetRequiredStarsForWorld(w) is 70 × (w + 1),
    /// so world index 2 needs 210 stars in total.
    /// </summary>
    public const int WORLDS_AMOUNT = 5;
    public const int LEVEL_PER_WORLD_AMOUNT = 25;
    public const int REQUIRED_STARS_PER_WORLD_AMOUNT = 70;

    private const int FLYLESS_LEVELS = 7;

    private bool[] _worldsAvail;
    private bool[] _worldsCompl;
    private int[] _starsForWorlds;
    private bool _unlockedForDonate = false;

    /// <summary>
    /// Key is the world index, Value the level index within it; stays (0, 0) until SetCurrentLevel
    /// is called.
    /// </summary>
    private KeyValuePair<int, int> _currentLevel;
    private LevelStates[][] _levelProgress;

    public LevelStates[] this[int index]
    {
        get
        {
            return _levelProgress[index];
        }
    }

    public static KeyValuePair<int, int> currentLevel
    {
        get { return instance._currentLevel; }
    }
    public static bool isFirstLaunch
    {
        // True until level 0 of world 0 has been completed.
        get { return instance._levelProgress[0][0].levelState != LevelState.COMPLETED; }
    }
    public static bool isGameDone
    {
        // World index 4, the last of the five, must be complete and the total must reach 350
        // stars, unless the donate flag is set.
        get { return (instance._worldsCompl[4] && starsAmount >= REQUIRED_STARS_PER_WORLD_AMOUNT * WORLDS_AMOUNT) || instance._unlockedForDonate; }
    }
    public static LevelStates currentLevelStatus
    {
        get
        {
            return instance._levelProgress[instance._currentLevel.Key][instance._currentLevel.Value];
        }
    }
    /// <summary>
    /// Sums the cached per-world totals on each call; they are set in Load and refreshed in
    /// CompleteLevel when a level's stars rise.
    /// </summary>
    public static int starsAmount
    {
        get
        {
            int res = 0;
            for (int i = 0; i < instance._starsForWorlds.Length; i++)
            {
                res += instance._starsForWorlds[i];
            }
            return res;
        }
    }
    public static LevelStates[] completedLevels
    {
        get
        {
            List<LevelStates> res = new List<LevelStates>();
            for (int world = 0; world < WORLDS_AMOUNT; world++)
            {
                if (instance._worldsAvail[world])
                {
                    res.AddRange(instance._levelProgress[world].Where(level => level.levelState == LevelState.COMPLETED));
                }
            }
            return res.ToArray();
        }
    }

    public static int CompletedWorlds
    {
        get
        {
            int res = 0;
            for (int i = 0; i < instance._worldsCompl.Length; i++)
            {
                if (instance._worldsCompl[i])
                    res++;
            }
            return res;
        }
    }
    public static int requiredStarsForCurrentWorld
    {
        get
        {
            return GetRequiredStarsForWorld(instance._currentLevel.Key);
        }
    }
    public static int starsAmountForCurrentWorld
    {
        get
        {
            return GetStarsForWorld(instance._currentLevel.Key);
        }
    }
    public static bool starsEnoughForCurrentWorld
    {
        get
        {
            return StarsEnoughForWorld(instance._currentLevel.Key);
        }
    }
    public static LevelStates[] completedLevelsForCurrentWorld
    {
        get { return GetCompletedLevelsForWorld(instance._currentLevel.Key); }
    }
    public static bool isCurrentWorldCompleted
    {
        get { return IsWorldCompleted(instance._currentLevel.Key); }
    }
    public static bool isCurrentWorldFull
    {
        get { return IsWorldFull(instance._currentLevel.Key); }
    }
    /// <summary>
    /// Counts available worlds and subtracts one, which equals the index of the highest available
    /// world only while availability runs without gaps from world 0.
    /// </summary>
    public static int lastAvailWorld
    {
        get
        {
            return instance._worldsAvail.Count(x => x == true) - 1;
        }
    }

    public static bool IsWorldAvailable(int index)
    {
        return instance._worldsAvail[index];
    }
    public static bool IsWorldCompleted(int index)
    {
        return instance._worldsCompl[index] || instance._unlockedForDonate;
    }
    public static bool IsWorldFull(int index)
    {
        // Needs the world completed and the total over all worlds at least 70 × (index + 1); for
        // index 1 that is 140 stars.
        return (instance._worldsCompl[index] && starsAmount >= REQUIRED_STARS_PER_WORLD_AMOUNT * (index + 1)) || instance._unlockedForDonate;
    }

    public static LevelStates[] GetCompletedLevelsForWorld(int world)
    {
        return instance._levelProgress[world].Where(level => level.levelState == LevelState.COMPLETED).ToArray();
    }
    public static LevelStates[] GetAllLevelsForWorld(int world)
    {
        return instance._levelProgress[world];
    }
    public static int GetStarsForWorld(int world)
    {
        return instance._starsForWorlds[world];
    }
    public static bool StarsEnoughForWorld(int world)
    {
        return (starsAmount >= REQUIRED_STARS_PER_WORLD_AMOUNT * (world + 1)) || instance._unlockedForDonate;
    }
    public static int GetRequiredStarsForWorld(int world)
    {
        return REQUIRED_STARS_PER_WORLD_AMOUNT * (world + 1);
    }

    public PlayerProfile()
    {
        // Construction loads at once, so SaveManager must be able to answer before the first
        // instance is created.
        Load();
    }

    /// <summary>
    /// Replaces all arrays, discarding in-memory progress, and rebuilds it from saved values.
    /// </summary>
    public void Load()
    {
        _unlockedForDonate = SaveManager.GetUnlockStatus();

        _levelProgress = new LevelStates[PlayerProfile.WORLDS_AMOUNT][];
        _starsForWorlds = new int[PlayerProfile.WORLDS_AMOUNT];
        _worldsAvail = new bool[PlayerProfile.WORLDS_AMOUNT];
        _worldsCompl = new bool[PlayerProfile.WORLDS_AMOUNT];

        for (int world = 0; world < PlayerProfile.WORLDS_AMOUNT; world++)
        {
            bool openCondition = false;
            // Uses the previous world's completeness and star sums, which earlier iterations of
            // this loop have already filled; world 2 needs world 1 complete and worlds 0 and 1
            // together at 140 stars or more.
            if (world > 0)
            {
                int starsForPreWorld = 0;
                for (int i = 0; i < world; i++)
                {
                    starsForPreWorld += _starsForWorlds[i];
                }
                openCondition = (_worldsCompl[world - 1] && starsForPreWorld >= REQUIRED_STARS_PER_WORLD_AMOUNT*world) || _unlockedForDonate;
            }
            _worldsAvail[world] = world == 0 || openCondition;
            // Read after this world's availability is decided but before the next iteration, which
            // depends on it.
            _worldsCompl[world] = SaveManager.GetWorldCompleteness(world);

            _levelProgress[world] = new LevelStates[LEVEL_PER_WORLD_AMOUNT];

            for (int levelnum = 0; levelnum < LEVEL_PER_WORLD_AMOUNT; levelnum++)
            {
                LevelState levelState = SaveManager.GetLevelCompleteness(world, levelnum);
                int gotStars = SaveManager.GetStarsForLevel(world, levelnum);
                float time = SaveManager.GetTimeForLevel(world, levelnum);
                bool energyState = SaveManager.GetEnergyState(world, levelnum);

                // Sums every saved star of the world, whether or not the level is marked
                // completed.
                _starsForWorlds[world] += gotStars;

                _levelProgress[world][levelnum] = new LevelStates()
                {
                    levelState = (levelnum == 0 && levelState != LevelState.COMPLETED) ? LevelState.OPENED : levelState,
                    gotStars = gotStars,
                    time = (time <= 0) ? float.MaxValue : time,
                    flyHarvested = energyState
                };
            }
        }
    }
    /// <summary>
    /// Targets _currentLevel, so SetCurrentLevel must have chosen the level first.
    /// </summary>
    public void CompleteLevel(int stars, float time)
    {
        CompleteLevel(_currentLevel, stars, time);
    }
    public void CompleteLevel(KeyValuePair<int, int> level, int stars, float time)
    {
        CompleteLevel(level.Key, level.Value, stars, time);
    }
    public void CompleteLevel(int world, int levelNum, int stars, float time)
    {
        if (_levelProgress[world][levelNum].levelState != LevelState.COMPLETED)
        {
            _levelProgress[world][levelNum].levelState = LevelState.COMPLETED;
            SaveManager.SaveLevelCompleteness(world, levelNum, LevelState.COMPLETED);
        }

        if (stars > _levelProgress[world][levelNum].gotStars)
        {
            _levelProgress[world][levelNum].gotStars = stars;
            SaveManager.SaveStarsForLevel(world, levelNum, stars);
            // Recomputed from completed levels, which include this one since it was marked
            // completed above.
            _starsForWorlds[world] = DynamicGetStarsFor(world);
            // The new stars may pass the gate of any world, not only the one after this.
            for (int w = 0; w < WORLDS_AMOUNT - 1; w++)
                if (IsWorldFull(w) && !_worldsAvail[w + 1])
                    SetWorldAvail(w + 1);
        }

        // Keeps the lowest time; the first run beats the float.MaxValue set in Load.
        if (time < _levelProgress[world][levelNum].time)
        {
            _levelProgress[world][levelNum].time = time;
            SaveManager.SaveTimeForLevel(world, levelNum, time);
        }

        if (levelNum < LEVEL_PER_WORLD_AMOUNT - 1)
        {
            // Opens the next level only if still CLOSED; otherwise, on a replay, the star gate for
            // the next world is checked instead.
            if (_levelProgress[world][levelNum + 1].levelState == LevelState.CLOSED)
            {
                _levelProgress[world][levelNum + 1].levelState = LevelState.OPENED;
                SaveManager.SaveLevelCompleteness(world, levelNum + 1, LevelState.OPENED);
            }
            else if (IsWorldFull(world) && world < WORLDS_AMOUNT - 1 && !IsWorldAvailable(world + 1))
            {
                SetWorldAvail(world + 1);
            }
        }
        else
        {
            // Finishing level 24, the last, marks the world complete; the next world opens if
            // total stars reach 70 × (world + 1), such as 70 after world 0.
            _worldsCompl[world] = true;
            SaveManager.SaveWorldCompleteness(world);

            if (world < WORLDS_AMOUNT - 1 && (StarsEnoughForWorld(world) && !_worldsAvail[world + 1]))
            {
                SetWorldAvail(world + 1);
            }
        }
    }

    public static void HarvestFly()
    {
        HarvestFly(currentLevel);
    }
    public static void HarvestFly(KeyValuePair<int, int> level)
    {
        HarvestFly(level.Key, level.Value);
    }
    public static void HarvestFly(int world, int levelNum)
    {
        instance._levelProgress[world][levelNum].flyHarvested = true;
        SaveManager.SaveEnergyState(world, levelNum);
    }

    public void SetWorldAvail(int world)
    {
        // Availability itself is not saved; Load derives it again from completeness and stars,
        // while the OPENED state of level 0 is saved.
        _worldsAvail[world] = true;
        _levelProgress[world][0].levelState = LevelState.OPENED;
        SaveManager.SaveLevelCompleteness(world, 0, LevelState.OPENED);
    }
    public void SetCurrentLevel(int world, int level)
    {
        _currentLevel = new KeyValuePair<int, int>(world, level);
    }

    public void UnlockEverything()
    {
        for (int i = 0; i < WORLDS_AMOUNT; i++)
        {
            // Each world is made available directly, so the star gates inside CompleteLevel don't
            // decide anything here.
            _worldsAvail[i] = true;

            for (int j = 0; j < LEVEL_PER_WORLD_AMOUNT; j++)
            {
                // Zero stars never replaces a saved score, and 1000 seconds replaces only slower
                // or unrecorded times; completing level 24 marks every world complete.
                CompleteLevel(i, j, 0, 1000f);
            }
        }
        _unlockedForDonate = true;
        // Saved so the next Load sets _unlockedForDonate and with it every world's availability.
        SaveManager.SaveUnlockStatus();
    }

    /// <summary>
    /// Sums stars of completed levels only, unlike Load, which also counts stars saved for levels
    /// not marked completed.
    /// </summary>
    private int DynamicGetStarsFor(int world)
    {
        LevelStates[] levels = GetCompletedLevelsForWorld(world);
        int res = 0;
        for (int i = 0; i < levels.Length; i++)
        {
            res += levels[i].gotStars;
        }
        return res;
    }
}
