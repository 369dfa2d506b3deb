using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's popups: exit, settings (sound, language, quality, reset), achievements and the
/// rate prompt, driven from the main menu popup.
/// </summary>
public class PopupTests : Fresh
{
	// On the main menu popup: play (default), achievments, settings in one column.
	private static readonly string[] OPEN_SETTINGS = {"DPAD_VERTICAL_NEG", "DPAD_VERTICAL_NEG", "BUTTON_DOWN", "wait 1"};
	// The map selects level 1-2: play zooms to it, BUTTON_DOWN launches it; paused, Menu goes back.
	private static readonly string[] LEVEL_AND_BACK = {"BUTTON_DOWN", "wait 1", "BUTTON_DOWN", "wait 4", "BUTTON_RIGHT", "DPAD_HORIZONTAL_POS", "BUTTON_DOWN", "wait 4"};

	private PlayerProfile profile
	{
		get { return NonScriptableSingleton<PlayerProfile>.instance; }
	}

	// A save with level 1-1 done starts on the map under the main menu popup.
	private void StartOnMenu()
	{
		profile.CompleteLevel(0, 0, 3, 20f);
		Start();
		Run("wait 6");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void AnAchievementEarnedInALevelIsSavedListedAsDoneAndCumulativeOnesShowProgress()
	{
		SaveManager.SaveAchievementProgress("AchReflections", 49);
		StartOnMenu();
		// The win's one reflection (mirror) is the 50th; the win popup blocks the bubble.
		Run("BUTTON_DOWN", "wait 1", "BUTTON_DOWN", "wait 4");
		Run("BUTTON_DOWN", "ANALOG_RIGHT 0 1 3", "wait 1.5", "ANALOG_LEFT 0 1 0.2", "ANALOG_RIGHT 1 -1 3", "wait 1.5", "BUTTON_DOWN", "wait 1");
		Assert.Contains("popup: WinPopup", Device.Show());
		Assert.Equal(50, SaveManager.GetAchievementProgress("AchReflections"));
		Assert.Null(Object.FindObjectOfType(typeof(AchievmentsGUI)));

		// Menu, zoom out, back to the main menu popup, achievements.
		Run("BUTTON_RIGHT", "wait 4", "BUTTON_RIGHT", "wait 3", "BUTTON_RIGHT", "wait 1", "DPAD_VERTICAL_NEG", "BUTTON_DOWN", "wait 1");
		Assert.Contains("popup: AchievmentsPopup \"Achievements: 1/15\"", Device.Show());
		// The last tile is the reflections one, earned: no progress line.
		Run("tap 780 320", "wait 1");
		Assert.Contains("popup: AchievmentPopup \"Mirror Master\" \"Reflect the light 50 times.\"\n", Device.Show());
		// The eighth, fireflies, is cumulative and not earned.
		Run("BUTTON_RIGHT", "wait 1", "tap 640 390", "wait 1");
		Assert.Contains("\"Call a firefly on 10 different levels.\" \"Progress: 0/10\"", Device.Show());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void GooglePlayButtonsNeedTheNetworkAndASignIn()
	{
		StartOnMenu();
		// From the list's back button to the tile above the Google Play buttons, then onto them.
		string[] toGooglePlay = {"DPAD_VERTICAL_NEG", "DPAD_HORIZONTAL_POS", "DPAD_HORIZONTAL_POS", "DPAD_VERTICAL_NEG", "DPAD_VERTICAL_NEG", "BUTTON_DOWN", "wait 1"};
		Run("network off", "DPAD_VERTICAL_NEG", "BUTTON_DOWN", "wait 1");
		Run(toGooglePlay);
		Assert.Contains("popup: FailPopup \"No internet connection.\"", Device.Show());

		Run("BUTTON_DOWN", "wait 1", "network on");
		Run(toGooglePlay);
		Assert.Contains("popup: GooglePopup \"Sign in with Google", Device.Show());
		Run("BUTTON_DOWN", "wait 1");
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.StartsWith("popup: AchievmentsPopup", Device.Show().Split('\n')[1]);

		Run(toGooglePlay);
		Assert.Equal("achievements", GooglePlayManager.lastShownUI);

		// Google Play reports an update: the list is made again in place of the old tiles.
		Singleton<GooglePlayManager>.instance.dispatch("achievement_updated");
		Run("wait 1");
		Assert.Equal(SingleScript<AchievementsManager>.instance.allAchievments.Length, Object.FindObjectsOfType<AchievmentButton>().Length);
	}

	[Fact]
	public void SoundSwitchedOffIsSavedAndStopsSounds()
	{
		StartOnMenu();
		// The button sound of the settings button plays for a second.
		Run("DPAD_VERTICAL_NEG", "DPAD_VERTICAL_NEG", "BUTTON_DOWN");
		Assert.Contains("Button", SoundManager.playing);
		Run("BUTTON_DOWN");
		Assert.DoesNotContain("Button", SoundManager.playing);
		Assert.Contains("Epic", SoundManager.playing);

		Start();
		Run("wait 6");
		Run(OPEN_SETTINGS);
		Assert.DoesNotContain("Button", SoundManager.playing);
		Assert.False(((SettingsPopup)PopupManager.instance.currentPopup).soundButtonOn.activeSelf);
	}

	[Fact]
	public void FrenchChangesTheTextsAndTheHints()
	{
		StartOnMenu();
		// Back from a level the map shows its gamepad hints.
		Run(LEVEL_AND_BACK);
		Assert.Contains("texts: \"Select\" \"Move\" \"Back\"", Device.Show());

		Run("BUTTON_RIGHT", "wait 3", "BUTTON_RIGHT", "wait 1");
		Run(OPEN_SETTINGS);
		Run("DPAD_VERTICAL_NEG", "BUTTON_DOWN", "wait 1", "DPAD_HORIZONTAL_POS", "BUTTON_DOWN");
		Assert.Equal("fr", LocaleManager.CurLang);
		Assert.Equal("Voulez-vous vraiment quitter ?", LocaleManager.GetText("exit.text"));

		Run("BUTTON_RIGHT", "wait 1", "BUTTON_RIGHT", "wait 1", "BUTTON_DOWN", "wait 3");
		Assert.Contains("texts: \"Choisir\" \"Déplacer\" \"Retour\"", Device.Show());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void UntilOneIsChosenTheLanguageIsTheDevicesElseEnglish()
	{
		Start();
		EngineHost.systemLanguage = SystemLanguage.Russian;
		Run("wait 6");
		Assert.Contains("popup: GamepadDisconnectionPopup \"Для этой игры нужен геймпад.\"", Device.Show());
		EngineHost.systemLanguage = SystemLanguage.Unknown;
		Assert.Equal("Do you really want to quit?", LocaleManager.GetText("exit.text"));
		Assert.Equal("no.such.key", LocaleManager.GetText("no.such.key"));
	}

	[Fact]
	public void ANewQualityLevelReloadsTheMenuFromItsFolder()
	{
		StartOnMenu();
		Assert.Equal(HardwareLevel.MIDDLE, Platform.hardwareLevel);
		MainMenuManager first = MainMenuManager.instance;
		// The quality button sits in the middle of the settings; Low is the first choice.
		Run(OPEN_SETTINGS);
		Run("tap 640 360", "wait 1", "BUTTON_DOWN", "BUTTON_RIGHT", "wait 2");

		Assert.Equal(HardwareLevel.LOW, Platform.hardwareLevel);
		Assert.NotSame(first, MainMenuManager.instance);
		Assert.Equal("MenuLow", MainMenuManager.instance.currentWorld.qHelper.enabledPreset.name);
	}

	[Fact]
	public void TheRatePopupComesAfterTheThresholdAndNotAgainAfterNever()
	{
		for (int i = 0; i < 4; i++)
			NonScriptableSingleton<RateManager>.instance.IncreaseTransitionCounter();
		StartOnMenu();
		Run(LEVEL_AND_BACK);
		Assert.Contains("popup: RatePopup \"Enjoying the game? Please rate it!\" \"Rate\" \"Later\" \"Never\"", Device.Show());
		Run("DPAD_HORIZONTAL_NEG", "DPAD_HORIZONTAL_NEG", "BUTTON_DOWN", "wait 1");
		Assert.DoesNotContain("RatePopup", Device.Show());

		Run("BUTTON_DOWN", "wait 4", "BUTTON_RIGHT", "DPAD_HORIZONTAL_POS", "BUTTON_DOWN", "wait 4");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.DoesNotContain("RatePopup", Device.Show());
		Assert.Null(EngineHost.lastOpenedURL);
	}

	[Fact]
	public void ResetShowsAfterTheFirstLevelAndClearsTheProgressBackToTheOpening()
	{
		Start();
		Run("wait 6", "BUTTON_DOWN", "wait 1");
		Run(OPEN_SETTINGS);
		Assert.DoesNotContain(" progress (", Device.Show());

		SaveManager.SaveAchievementProgress("AchReflections", 3);
		LocaleManager.SetLocale("de");
		StartOnMenu();
		Run(OPEN_SETTINGS);
		// Sound, the quality button, achievements, progress.
		Run("DPAD_HORIZONTAL_POS", "DPAD_HORIZONTAL_POS", "DPAD_VERTICAL_NEG", "BUTTON_DOWN", "wait 1");
		Assert.Contains("popup: ProgressPopup \"Fortschritt zurücksetzen\"", Device.Show());
		Run("DPAD_HORIZONTAL_POS", "BUTTON_DOWN");
		Assert.Equal(new[] {"MenuScene", "CSOpening"}, ScenesWithin(4).ToArray());

		Assert.True(PlayerProfile.isFirstLaunch);
		Assert.Equal(0, SingleScript<AchievementsManager>.instance.allAchievments.Sum(a => a.progress));
		Assert.Equal("de", LocaleManager.CurLang);
		Assert.Empty(EngineHost.errors);
	}
}
