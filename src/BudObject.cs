/// <summary>
/// The goal of a level: once the beam has activated it, a touch (BUTTON_DOWN through GameManager,
/// or a tap on its STATIC_USABLE ControlProxy, whose touch collider opens on activation)
/// completes the level.
/// </summary>
public class BudObject : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.BUD;
		}
	}

	public void OnTouch()
	{
		if (objectState == LevelObjectState.ACTIVATED && !GameManager.instance.isFinished)
		{
			GameManager.instance.OnComplete();
		}
	}
	#endregion

	#region Behaviour.
	private void Start()
	{
		// A tap that began and ended on the activated bud.
		controlProxy.TouchEndedOnActivated_Event += OnTouch;
	}
	#endregion
}
