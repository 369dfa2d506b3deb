using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The world map of MenuScene: worlds by buttons, bumpers and swipes, zoom in and out, level
/// select and launch, the locked world, world completion and the way back to the exit.
/// </summary>
public class MapTests : Fresh
{
	// World x of the first two worlds' points (the map camera looks along -z from z 1133 in world view, 550 in level view).
	private const string WORLD_1 = "camera: Main Camera at (0,0,1133)";
	private const string WORLD_2 = "camera: Main Camera at (-761.5,0,1133)";
	private const string WORLD_3 = "camera: Main Camera at (-1497.8,0,1133)";

	private PlayerProfile profile
	{
		get { return NonScriptableSingleton<PlayerProfile>.instance; }
	}

	private CameraController map
	{
		get { return SingleScript<CameraController>.instance; }
	}

	private int world
	{
		get { return SingleScript<MainMenuManager>.instance.currentWorldNum; }
	}

	// World 1 done with 75 stars (world 2 open), levels 2-1..2-3 done: Play, then back to world 1's view.
	private void StartInWorldView()
	{
		Complete(0, 25, 3);
		Complete(1, 3, 2);
		Start();
		Run("wait 6", "BUTTON_DOWN", "wait 2", "BUTTON_RIGHT", "wait 2");
		Assert.True(map.isWorldView);
		Assert.Contains(WORLD_1, Device.Show());
	}

	private void Complete(int w, int levels, int stars)
	{
		for (int l = 0; l < levels; l++)
			profile.CompleteLevel(w, l, stars, 20f);
	}

	[Fact]
	public void ButtonsBumpersAndSwipesChangeTheWorldAndTapsOrButtonDownZoomIn()
	{
		StartInWorldView();
		Run("BUMPER_RIGHT", "wait 2");
		Assert.Equal(1, world);
		Run("tap 1170 360", "wait 2");
		Assert.Contains(WORLD_3, Device.Show());
		Run("BUMPER_LEFT", "wait 2");
		Assert.Contains("buttons: BackButton (110,641) PrevButton (110,360) NextButton (1170,360)", Device.Show());
		Run("drag 400 360 1000 360 0.3", "wait 2");
		Assert.Contains(WORLD_1, Device.Show());
		Run("drag 1000 360 400 360 0.3", "wait 2");
		Assert.Equal(1, world);
		Assert.True(map.isWorldView);

		// BUTTON_DOWN zooms onto the world's opened level; back and a pinch zoom out, a tap in.
		Run("BUTTON_DOWN", "wait 2");
		Assert.Contains("level 2-4 OPENED stars 0 <selected>", Device.Show());
		Assert.False(map.isWorldView);
		Run("BUTTON_RIGHT", "wait 2");
		Assert.True(map.isWorldView);
		Run("tap 640 360", "wait 2");
		Assert.Contains("camera: Main Camera at (-761.5,0,550)", Device.Show());
		Run("pinch in", "wait 2");
		Assert.Contains(WORLD_2, Device.Show());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void InLevelViewTheSelectionGoesOverOpenedLevelsAndButtonDownLaunchesTheSelectedOne()
	{
		StartInWorldView();
		Run("BUMPER_RIGHT", "wait 2", "BUTTON_DOWN", "wait 2");
		// Opened are 2-1..2-4: the bumpers wrap over them, the d-pad moves by place, none lies above.
		Run("BUMPER_RIGHT", "wait 2");
		Assert.Contains("level 2-1 COMPLETED stars 2 <selected>", Device.Show());
		Run("BUMPER_LEFT", "wait 2", "DPAD_HORIZONTAL_NEG", "wait 2");
		Assert.Contains("level 2-3 COMPLETED stars 2 <selected>", Device.Show());
		Run("DPAD_VERTICAL_POS", "wait 2");
		Assert.Contains("level 2-3 COMPLETED stars 2 <selected>", Device.Show());

		Run("BUTTON_DOWN");
		Assert.Equal(new[] {"MenuScene", "GameScene"}, ScenesWithin(3).ToArray());
		Assert.Equal(new KeyValuePair<int, int>(1, 2), PlayerProfile.currentLevel);
		Assert.Contains("\"Level 3\"", Device.Show());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ALevelOfALockedWorldOpensTheUnlockPopupWithTheStarsItNeeds()
	{
		StartInWorldView();
		Run("BUMPER_RIGHT", "wait 2", "BUMPER_RIGHT", "wait 2", "BUTTON_DOWN", "wait 2");
		Assert.Contains("level 3-1 OPENED stars 0 <selected>", Device.Show());
		Run("BUTTON_DOWN", "wait 1");
		Assert.Contains("popup: UnlockWorldPopup \"World 3 is locked.\" \"Collect  140\" \"to open it.\" \"81/140\"", Device.Show());
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void AfterTheLastLevelOfAWorldTheCompletePopupShowsAndClosingItOpensTheNextWorld()
	{
		// 72 stars before the last level, which the placeholder level gives one more.
		Complete(0, 24, 3);
		Start();
		Run("wait 6", "BUTTON_DOWN", "wait 2", "BUTTON_DOWN", "wait 4");
		Run("BUTTON_DOWN", "ANALOG_RIGHT 0 1 3", "wait 1.5", "ANALOG_LEFT 0 1 0.2", "ANALOG_RIGHT 1 -1 3", "wait 1.5", "BUTTON_DOWN", "wait 6");
		Assert.Contains("popup: WinPopup", Device.Show());
		Run("tap 540 260", "wait 5");

		string shown = Device.Show();
		Assert.Contains("popup: CompletePopup \"Dawn Tree\"", shown);
		Assert.Contains(WORLD_1, shown);
		Assert.Equal(OpenWorld.MOVE_N_OPEN, CSCompleteWorld.worldCompleted);
		// No arrow while the camera slides: a tap on one would stop the slide half-way.
		Run("BUTTON_DOWN");
		Assert.DoesNotContain("PrevButton", Device.Show());
		Run("wait 2");

		shown = Device.Show();
		Assert.Contains(WORLD_2, shown);
		Assert.Contains("level 2-1 OPENED stars 0", shown);
		Assert.Contains("NextButton", shown);
		Assert.True(PlayerProfile.IsWorldAvailable(1));
		Assert.Equal(OpenWorld.NONE, CSCompleteWorld.worldCompleted);
		// World 2 is not full yet: its sky is dark, with comets.
		Assert.True(map.comets.activeSelf);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void BackFromLevelViewThenWorldViewReopensTheMainMenuWhereBackAsksToExit()
	{
		// World 1 unfinished: the map starts zoomed on level 1-6 under the main menu popup.
		Complete(0, 5, 3);
		Start();
		Run("wait 6", "BUTTON_DOWN", "wait 2");
		Assert.Contains("level 1-6 OPENED stars 0 <selected>", Device.Show());
		Run("BUTTON_RIGHT", "wait 2");
		Assert.True(map.isWorldView);
		Run("BUTTON_RIGHT", "wait 1");
		Assert.StartsWith("popup: MainMenuPopup", Device.Show().Split('\n')[1]);
		Run("BUTTON_RIGHT", "wait 1");
		Assert.Contains("popup: ExitPopup \"Do you really want to quit?\"", Device.Show());
		// Cancel closes it; OK quits.
		Run("BUTTON_RIGHT", "wait 1");
		Assert.StartsWith("popup: MainMenuPopup", Device.Show().Split('\n')[1]);
		Assert.False(EngineHost.quitRequested);
		Run("BUTTON_RIGHT", "wait 1", "BUTTON_DOWN");
		Assert.True(EngineHost.quitRequested);
		Assert.Empty(EngineHost.errors);
	}
}
