/*
 * Drives the opening cutscene with gamepad presses and frame-by-frame waits, then the unlock
 * popup's purchase path with and without a paying billing store. Each test starts from a Fresh
 * setup, reaches a scene through Start and ScenesWithin, and checks PlayerProfile, SaveManager and
 * EngineHost.errors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OpeningTests : Fresh
{
	[Fact]
	public void PlayClosesTheBudsInOrderThenButtonDownOpensTheFirstLevel()
	{
		Start();
		ScenesWithin(8);
		// The gamepad notice closes, then Play; a press while the cutscene runs is not honoured.
		Run("BUTTON_DOWN", "BUTTON_DOWN", "BUTTON_DOWN");
		CSOpenCutscene cutscene = SingleScript<CSOpenCutscene>.instance;
		Assert.True(cutscene.isPlaying);

		CSOpenHelper[] buds = Object.FindObjectsOfType<CSOpenHelper>();
		List<string> closed = new List<string>();
		// Steps one frame at a time for up to 30 seconds. Each bud's name is recorded on the first
		// frame its ModelMain is active, so closed keeps the closing order with no duplicates.
		for (float t = 0; t < 30 && !cutscene.isFinished; t += Device.FRAME_TIME)
		{
			Device.Wait(Device.FRAME_TIME);
			closed.AddRange(buds.Where(b => b.ModelMain.activeSelf && !closed.Contains(b.name)).Select(b => b.name));
		}
		Assert.True(cutscene.isFinished);
		// The buds are named one less than their level: levels 25 down to 2 close, level 1 ("-1") pulses on.
		Assert.Equal(Enumerable.Range(0, 24).Reverse().Select(i => i.ToString()), closed);
		Device.Wait(1);
		Assert.True(buds.Single(b => b.name == "-1").anim.isPlaying);
		Assert.Equal(24, buds.Count(b => b.ModelMain.activeSelf));
		Assert.Equal("CSOpening", Application.loadedLevelName);

		Run("BUTTON_DOWN");
		Assert.Equal(new[] {"CSOpening", "GameScene"}, ScenesWithin(3).ToArray());
		Assert.Equal(new KeyValuePair<int, int>(0, 0), PlayerProfile.currentLevel);
		Assert.NotNull(GameManager.instance);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void AnUnpaidUnlockUnlocksNothingAndShowsTheFailureOnlyAPaidOneUnlocksEverything()
	{
		NonScriptableSingleton<PlayerProfile>.instance.CompleteLevel(0, 0, 3, 20f);
		Start();
		ScenesWithin(6);
		PopupManager popups = NonScriptableSingleton<PopupManager>.instance;
		// BuildGUI destroys the buy button: no button reaches OnPurchase.
		PopupBase unlock = popups.ShowPopup(PopupTypes.UNLOCK);
		// Before testPays is set, the purchase ends in a FailPopup with no loading wheel and
		// changes neither world availability nor the saved unlock status.
		unlock.SendMessage("OnPurchase");
		Device.Wait(0.5f);
		Assert.IsType<FailPopup>(popups.currentPopup);
		Assert.Null(Object.FindObjectOfType(typeof(LoadingWheelPopup)));
		Assert.False(PlayerProfile.IsWorldAvailable(1));
		Assert.False(SaveManager.GetUnlockStatus());

		Run("BUTTON_DOWN");
		// With testPays on, the same message unlocks up to the last world index, WORLDS_AMOUNT -
		// 1, and saves the unlock status.
		BillingStore.testPays = true;
		unlock.SendMessage("OnPurchase");
		Assert.True(PlayerProfile.IsWorldAvailable(PlayerProfile.WORLDS_AMOUNT - 1));
		Assert.True(SaveManager.GetUnlockStatus());
		Assert.Empty(EngineHost.errors);
	}
}
