// Stand-in for the Android Native plugin's Google Play screens (GooglePlayManager), written for this
// project from the game's callers (AchievmentsPopup).
using UnityEngine;

/// <summary>
/// The Google Play achievement and leaderboard screens are not rebuilt: showing one logs it and records
/// its name in lastShownUI.
/// </summary>
public class GooglePlayManager : Singleton<GooglePlayManager>
{
	/// <summary>
	/// "achievements" or "leaderboards": the last screen shown; null before any.
	/// </summary>
	public static string lastShownUI;

	public void showAchivmentsUI()
	{
		Show("achievements");
	}

	public void showLeaderBoardsUI()
	{
		Show("leaderboards");
	}

	private void Show(string screen)
	{
		lastShownUI = screen;
		Debug.Log("Google Play: " + screen + " screen shown");
	}
}
