using UnityEngine;

/// <summary>
/// Asks for a store rating after enough returns from a level to the menu, until the player rates
/// or refuses.
/// </summary>
public class RateManager : NonScriptableSingleton<RateManager>
{
	#region Public.
	/// <summary>
	/// Counts one return from a level to the menu.
	/// </summary>
	public void IncreaseTransitionCounter()
	{
		SetInt(COUNTER_KEY, PlayerPrefs.GetInt(COUNTER_KEY, 0) + 1);
	}

	public void CheckRatePopup()
	{
		if (PlayerPrefs.GetInt(STOP_KEY, 0) == 0 && PlayerPrefs.GetInt(COUNTER_KEY, 0) >= TRANSITIONS_TO_ASK)
		{
			PopupManager.instance.ShowPopup(PopupTypes.RATE);
		}
	}

	/// <summary>
	/// Opens the store page and stops asking.
	/// </summary>
	public void Rate()
	{
		Application.OpenURL(STORE_URL + APP_ID);
		Done();
	}

	/// <summary>
	/// Never ask again.
	/// </summary>
	public void Done()
	{
		SetInt(STOP_KEY, 1);
	}

	/// <summary>
	/// Asks again after another TRANSITIONS_TO_ASK returns.
	/// </summary>
	public void Later()
	{
		SetInt(COUNTER_KEY, 0);
	}
	#endregion

	#region Private.
	/// <summary>
	/// The prompt comes on the 5th return from a level to the menu: late enough that the player
	/// knows the game.
	/// </summary>
	private const int TRANSITIONS_TO_ASK = 5;
	private const string STORE_URL = "market://details?id=";
	private const string APP_ID = "com.example.game";
	private const string COUNTER_KEY = "RateCounter";
	private const string STOP_KEY = "RateDone";

	private void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
	#endregion
}
