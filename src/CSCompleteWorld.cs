using System.Collections;

/// <summary>
/// The world-complete sequence of the map: after a world's last level the complete popup shows
/// once the map has faded in, and closing it moves the camera on to the next world.
/// </summary>
public class CSCompleteWorld : SingleScript<CSCompleteWorld>
{
	#region Private.
	private static OpenWorld _worldCompleted = OpenWorld.NONE;
	#endregion

	#region Public.
	public static OpenWorld worldCompleted
	{
		get {return _worldCompleted;}
	}

	// Set before the menu loads after a world's last level.
	public static void SetStart(OpenWorld state)
	{
		_worldCompleted = state;
	}

	public void MoveToWorld()
	{
		int nextWorld = PlayerProfile.currentLevel.Key + 1;
		if(nextWorld < PlayerProfile.WORLDS_AMOUNT)
			SingleScript<CameraController>.instance.MoveTo(nextWorld);

		_worldCompleted = OpenWorld.NONE;
		InputManager.instance.SetEnable(true);
		// The slide to the next world shows the GUI itself once it arrives.
		if(nextWorld >= PlayerProfile.WORLDS_AMOUNT)
			SingleScript<MenuGUI>.instance.Show();
	}
	#endregion

	#region Private.
	private void Awake()
	{
		InitialiseInstance();
	}

	private IEnumerator Start()
	{
		if(_worldCompleted == OpenWorld.NONE)
			yield break;

		// The camera starts its fade-in on its own Start; the popup waits for the map to show.
		yield return null;
		while(SingleScript<CameraController>.instance.isInFadeNow)
			yield return null;

		bool lastWorld = PlayerProfile.currentLevel.Key == PlayerProfile.WORLDS_AMOUNT - 1;
		NonScriptableSingleton<PopupManager>.instance.ShowPopup(lastWorld ? PopupTypes.COMPLETE_GAME : PopupTypes.COMPLETE);
	}
	#endregion
}
