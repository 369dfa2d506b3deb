using UnityEngine;
using System.Collections;

/// <summary>
/// GameScene's keeper of the level as a whole: re-traces the beam after an object moved, starts
/// each level with no stars and no beam count, and shows the win popup when the level completes.
/// </summary>
public class LevelDummyHolder : SingleScript<LevelDummyHolder>
{
	#region Private.
	/// <summary>
	/// The first star splashes after the popup's fade-in, the next ones one after another.
	/// </summary>
	private readonly float STAR_SPLASH_DELAY = 0.5f;
	#endregion

	#region Behaviour.
	private void Awake()
	{
		InitialiseInstance();

		StarsManager.StarsCount = 0;
		NonScriptableSingleton<BeamCounter>.instance.Reset();
	}

	private void Start()
	{
		SingleScript<GameManager>.instance.LevelComplete_Event += ShowWin;
	}
	#endregion

	#region Public.
	public void GenerateNewBeamEvent()
	{
		Player.instance.initialBeam.Act();
	}
	#endregion

	#region Private.
	private void ShowWin()
	{
		StartCoroutine(WinCor());
	}
	#endregion

	#region Coroutines.
	IEnumerator WinCor()
	{
		WinPopup popup = PopupManager.instance.ShowPopup(PopupTypes.WIN) as WinPopup;

		yield return new WaitForSeconds(STAR_SPLASH_DELAY);

		if (StarsManager.StarsCount == 0)
		{
			popup.Splash();
		}

		// Stops if the popup was left before all stars splashed.
		for (int i = 0; i < StarsManager.StarsCount && popup != null; i++)
		{
			popup.SplashStar(i);
			yield return new WaitForSeconds(STAR_SPLASH_DELAY);
		}
	}
	#endregion
}
