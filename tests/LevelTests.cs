using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: launched from the map, solved with the gamepad, won, paused, and the
/// profile rules the progress rests on.
/// </summary>
public class LevelTests : Fresh
{
	// The placeholder level's solution: the player selected, its beam turned up onto the mirror,
	// the lit mirror selected and turned onto the bud.
	private static readonly string[] SELECT_PLAYER_AND_LIGHT_MIRROR = {"BUTTON_DOWN", "ANALOG_RIGHT 0 1 3", "wait 1.5"};
	private static readonly string[] TURN_MIRROR_TO_BUD = {"ANALOG_LEFT 0 1 0.2", "ANALOG_RIGHT 1 -1 3", "wait 1.5"};

	private PlayerProfile profile
	{
		get { return NonScriptableSingleton<PlayerProfile>.instance; }
	}

	// A save with level 1-1 done: the map selects level 1-2; BUTTON_DOWN opens the world, then the level.
	private void Launch(int levelsDone = 1)
	{
		for (int i = 0; i < levelsDone; i++)
			profile.CompleteLevel(0, i, 3, 20f);
		Start();
		Run("wait 6", "BUTTON_DOWN", "wait 3", "BUTTON_DOWN", "wait 4");
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	private void Solve()
	{
		Run(SELECT_PLAYER_AND_LIGHT_MIRROR);
		Run(TURN_MIRROR_TO_BUD);
		Run("BUTTON_DOWN");
	}

	[Fact]
	public void TheGamepadTurnsTheBeamOverTheMirrorOntoTheBudAndCompletesTheLevel()
	{
		Launch();
		Assert.NotNull(GameObject.Find("Level1(Clone)"));
		Assert.Contains("  Bud NONE", Device.Show());

		Run(SELECT_PLAYER_AND_LIGHT_MIRROR);
		string lit = Device.Show();
		Assert.Contains("  Mirror ACTIVATED", lit);
		Assert.Contains("  Star ACTIVATED", lit);
		Assert.Contains("stars: 1", lit);

		Run(TURN_MIRROR_TO_BUD);
		Assert.Contains("  Bud ACTIVATED", Device.Show());
		// The star lit again is not counted again.
		Run("ANALOG_RIGHT -1 -1 3", "wait 1.5");
		Assert.Contains("  Star ACTIVATED", Device.Show());
		Run("ANALOG_RIGHT 1 -1 3", "wait 1.5", "BUTTON_DOWN");

		string won = Device.Show();
		Assert.Contains("popup: WinPopup", won);
		Assert.Contains("stars: 1", won);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void AnIdlePlayerGetsTheReminderAfter15Seconds()
	{
		// From level 7 on the firefly is shown, and with it the reminder.
		Launch(7);
		// A touch at 10 s puts the reminder off until 25 s.
		Run("wait 10", "tap 640 120", "wait 6");
		Assert.False(GameGUI.instance.fireflyReminder.isPlaying);
		Run("wait 10");
		Assert.True(GameGUI.instance.fireflyReminder.isPlaying);
	}

	[Fact]
	public void DragsTurnThePlayersBeamOntoTheMirrorAndTheMirrorOntoTheBudAndATapOnItCompletesTheLevel()
	{
		Launch();
		// The player starts facing left (yaw 270): a drag along its beam turns it by nothing, as the
		// rotation limits count from there.
		Run("drag 640 120 520 120 0.3", "wait 1");
		Assert.InRange(Vector3.Angle(Vector3.left, Player.instance.transform.forward), 0f, 1f);

		Run("drag 640 120 640 300 0.5", "wait 1");
		Assert.Contains("  Mirror ACTIVATED", Device.Show());
		// The mirror's face follows the finger toward the lower right.
		Run("drag 640 360 760 240 0.5", "wait 1");
		Assert.Contains("  Bud ACTIVATED", Device.Show());
		Run("tap 880 360", "wait 1");
		Assert.Contains("popup: WinPopup", Device.Show());
	}

	[Fact]
	public void TheWinPopupCountsTheScoreSavesTheLevelAndNextPlaysTheFollowingOne()
	{
		Launch();
		Solve();
		float time = GameManager.instance.playTime;
		Run("wait 6");

		Assert.Contains("popup: WinPopup \"Total\" \"" + (100 + (int)(300 - time)) + "\"", Device.Show());
		Assert.Equal(LevelState.COMPLETED, profile[0][1].levelState);
		Assert.Equal(1, profile[0][1].gotStars);
		Assert.Equal(time, profile[0][1].time);
		Assert.Equal(LevelState.OPENED, profile[0][2].levelState);

		Run("BUTTON_DOWN", "wait 4");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("Level 3", GameManager.instance.levelTitle.text);
	}

	[Fact]
	public void PauseStopsTheClockRestartReloadsTheLevelAndMenuLeavesIt()
	{
		Launch();
		Run("BUTTON_RIGHT");
		string paused = Device.Show();
		Assert.Contains("popup: PausePopup", paused);
		Assert.Contains("texts: \"Level 2\"", paused);
		Assert.DoesNotContain("PauseButton", paused);
		Run("DPAD_HORIZONTAL_POS", "BUTTON_DOWN", "wait 4");
		Assert.Equal("MenuScene", Application.loadedLevelName);

		// Launched again, then restarted from the pause button.
		Run("BUTTON_DOWN", "wait 4");
		GameManager first = GameManager.instance;
		Run("tap 1200 660", "DPAD_HORIZONTAL_NEG", "BUTTON_DOWN", "wait 4");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.NotSame(first, GameManager.instance);

		float start = Time.time;
		Run("BUTTON_RIGHT", "wait 10", "BUTTON_DOWN");
		Assert.DoesNotContain("PausePopup", Device.Show());
		Solve();
		Assert.InRange(GameManager.instance.playTime, 1f, Time.time - start - 5f);
	}

	[Fact]
	public void ProgressIsReadBackOnTheNextStart()
	{
		Launch();
		Solve();
		// The win popup's Menu.
		Run("wait 6", "DPAD_HORIZONTAL_NEG", "DPAD_HORIZONTAL_NEG", "BUTTON_DOWN", "wait 4");
		Assert.Equal("MenuScene", Application.loadedLevelName);

		Start();
		Run("wait 6");
		string map = Device.Show();
		Assert.Contains("level 1-2 COMPLETED stars 1", map);
		Assert.Contains("level 1-3 OPENED stars 0", map);
	}

	[Fact]
	public void CompleteLevelKeepsTheBestStarsAndTimeAndOpensTheNextLevelAndLoadReadsThemBack()
	{
		profile.CompleteLevel(0, 3, 2, 50f);
		profile.CompleteLevel(0, 3, 1, 40f);
		Assert.Equal(2, profile[0][3].gotStars);
		Assert.Equal(40f, profile[0][3].time);
		profile.CompleteLevel(0, 3, 3, 60f);
		PlayerProfile.HarvestFly(0, 3);

		profile.Load();
		Assert.Equal(LevelState.COMPLETED, profile[0][3].levelState);
		Assert.Equal(3, profile[0][3].gotStars);
		Assert.Equal(40f, profile[0][3].time);
		Assert.Equal(3, PlayerProfile.GetStarsForWorld(0));
		Assert.Equal(LevelState.OPENED, profile[0][4].levelState);
		Assert.Equal(LevelState.CLOSED, profile[0][5].levelState);
		// The fly harvested is the saved one.
		Assert.True(profile[0][3].flyHarvested);
		Assert.False(profile[0][4].flyHarvested);
		// Never finished: no time.
		Assert.Equal(float.MaxValue, profile[0][4].time);
	}

	[Fact]
	public void TheLastLevelCompletesTheWorldAndOpensTheNextWith70StarsAWorld()
	{
		// 69 stars.
		for (int i = 0; i < PlayerProfile.LEVEL_PER_WORLD_AMOUNT; i++)
			profile.CompleteLevel(0, i, i < 23 ? 3 : 0, 30f);
		Assert.True(PlayerProfile.IsWorldCompleted(0));
		Assert.False(PlayerProfile.IsWorldAvailable(1));
		profile.Load();
		Assert.True(PlayerProfile.IsWorldCompleted(0));
		Assert.False(PlayerProfile.IsWorldAvailable(1));

		profile.CompleteLevel(0, 24, 1, 30f);
		Assert.True(PlayerProfile.IsWorldAvailable(1));
		profile.Load();
		Assert.True(PlayerProfile.IsWorldAvailable(1));
		Assert.Equal(LevelState.OPENED, profile[1][0].levelState);
		Assert.False(PlayerProfile.IsWorldAvailable(2));

		// World 2 done with 135 stars in all: world 3 needs 140, which replays of world 1 give.
		for (int i = 0; i < PlayerProfile.LEVEL_PER_WORLD_AMOUNT; i++)
			profile.CompleteLevel(1, i, i < 20 ? 3 : 1, 30f);
		Assert.False(PlayerProfile.IsWorldAvailable(2));
		profile.CompleteLevel(0, 23, 3, 30f);
		profile.CompleteLevel(0, 24, 3, 30f);
		Assert.True(PlayerProfile.IsWorldAvailable(2));
	}
}
