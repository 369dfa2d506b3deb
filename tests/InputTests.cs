using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Gamepad and touch input: the pad's phases and routing, popup selection by d-pad, taps,
/// drags and pinches on the map and on popups.
/// </summary>
public class InputTests : Fresh
{
	// A save with level 1-1 done starts on the map (zoomed to level 1-2) under the main menu popup.
	private void StartOnMenu()
	{
		NonScriptableSingleton<PlayerProfile>.instance.CompleteLevel(0, 0, 3, 20f);
		Start();
		Run("wait 6");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	// The "x y" screen point that `show` prints for a line starting with what.
	private static string At(string what)
	{
		Match m = Regex.Match(Device.Show(), Regex.Escape(what) + "[^\n(]*\\((\\d+),(\\d+)\\)");
		return m.Groups[1].Value + " " + m.Groups[2].Value;
	}

	[Fact]
	public void InAPopupTheDpadMovesTheSelectionOneButtonThatWayAndButtonDownPressesIt()
	{
		StartOnMenu();
		Assert.Contains("selected: play\n", Device.Show());
		// Held for a second it still moves one step: only the press's BEGIN moves.
		Run("DPAD_VERTICAL_NEG 1");
		Assert.Contains("selected: achievments\n", Device.Show());
		// No button to the right: the selection stays.
		Run("DPAD_HORIZONTAL_POS", "DPAD_VERTICAL_NEG");
		Assert.Contains("selected: settings\n", Device.Show());
		Run("DPAD_VERTICAL_POS", "BUTTON_DOWN", "wait 1");
		Assert.StartsWith("popup: AchievmentsPopup", Device.Show().Split('\n')[1]);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void APadPressAndHoldGivesBeginPressedEndToThePopupWhileOneIsOpenElseToTheGame()
	{
		List<GamepadPressState> popup = new List<GamepadPressState>();
		List<GamepadPressState> game = new List<GamepadPressState>();
		StartOnMenu();
		GamepadController.GamePadButtonsPopup_Event += s => { if(s.control == GamepadButtonControl.BUTTON_UP) popup.Add(s.pressed); };
		GamepadController.GamePadButtonsInput_Event += s => { if(s.control == GamepadButtonControl.BUTTON_UP) game.Add(s.pressed); };

		// A press is held for two frames.
		GamepadPressState[] press = {GamepadPressState.BEGIN, GamepadPressState.PRESSED, GamepadPressState.END};
		Run("BUTTON_UP");
		Assert.Equal(press, popup.ToArray());
		Assert.Empty(game);

		// Play closes the popup.
		Run("BUTTON_DOWN", "wait 1");
		popup.Clear();
		Run("BUTTON_UP");
		Assert.Equal(press, game.ToArray());
		Assert.Empty(popup);
	}

	[Fact]
	public void AnUnpluggedPadIsSeenAtTheNextCheck()
	{
		StartOnMenu();
		Assert.True(GamepadController.isGamepadConnected);
		Run("gamepad off", "wait 2.5");
		Assert.False(GamepadController.isGamepadConnected);
	}

	[Fact]
	public void ATapPressesAPopupButtonOrLaunchesALevelButADragOnlyMovesTheMap()
	{
		StartOnMenu();
		string level = At("level 1-1");
		// Off the button before lifting: not pressed. Under the popup the map is not touched.
		Run("drag " + At("play") + " 900 100", "tap " + level, "wait 1");
		Assert.Contains("popup: MainMenuPopup", Device.Show());
		Run("tap " + At("play"), "wait 1");
		Assert.DoesNotContain("popup:", Device.Show());

		Vector3 camera = Camera.main.transform.position;
		Run("drag " + level + " 450 300", "wait 2");
		Assert.True(InputManager.instance.hasMoved);
		Assert.NotEqual(camera, Camera.main.transform.position);
		Assert.Equal("MenuScene", Application.loadedLevelName);

		Run("tap " + At("level 1-1"));
		Assert.Equal(new KeyValuePair<int, int>(0, 0), PlayerProfile.currentLevel);
		Assert.Contains("GameScene", ScenesWithin(4));
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void APinchGivesOnlyTheMultiTouchEvents()
	{
		StartOnMenu();
		Run("BUTTON_DOWN", "wait 1");
		List<string> events = new List<string>();
		InputManager.instance.TouchBegan_Event += (t, hit) => events.Add("began");
		InputManager.instance.MultiTouchBegan_Event += (t1, t2) => events.Add("multi began");
		InputManager.instance.MultiTouchMoved_Event += (t1, t2) => { if(events[events.Count - 1] != "multi moved") events.Add("multi moved"); };
		InputManager.instance.MultiTouchEnded_Event += () => events.Add("multi ended");

		Run("pinch in", "wait 2");
		Assert.Equal(new[] {"multi began", "multi moved", "multi ended"}, events.ToArray());
		Assert.True(InputManager.instance.hasMoved);
	}

	[Fact]
	public void ADragOverTheAchievementListScrollsItWithoutOpeningATile()
	{
		StartOnMenu();
		Run("DPAD_VERTICAL_NEG", "BUTTON_DOWN", "wait 1");
		Run("drag 570 390 570 370 0.2", "wait 2");
		Assert.True(InputManager.instance.guiMoved);
		Assert.StartsWith("popup: AchievmentsPopup", Device.Show().Split('\n')[1]);
		Run("tap 570 390", "wait 1");
		Assert.StartsWith("popup: AchievmentPopup", Device.Show().Split('\n')[1]);
	}
}
