/*
 * Checks the boot paths: a fresh save goes Boot, Preloader, CSOpening and writes the expansion
 * file; one completed level sends it to MenuScene instead; Start(false) stops at Boot with a
 * storage alert.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests : Fresh
{
	[Fact]
	public void FirstStartFetchesTheExpansionFileAndPlaysTheOpeningThenLaterStartsGoToTheMap()
	{
		Start();
		Assert.Equal(new[] {"Boot", "Preloader", "CSOpening"}, ScenesWithin(8).ToArray());
		Assert.True(File.Exists(GooglePlayDownloader.GetMainOBBPath(prefsFile + ".obb")));
		Assert.NotNull(Object.FindObjectOfType(typeof(MainMenuPopup)));

		NonScriptableSingleton<PlayerProfile>.instance.CompleteLevel(0, 0, 3, 20f);
		Start();
		Assert.Equal(new[] {"Boot", "Preloader", "MenuScene"}, ScenesWithin(6).ToArray());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void WithoutStorageOnlyTheAlertShows()
	{
		Start(false);
		Assert.Equal(new[] {"Boot"}, ScenesWithin(3).ToArray());
		Assert.Contains("Storage is not available!", AndroidNative.lastMessage);
	}
}
