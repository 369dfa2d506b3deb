/// <summary>
/// The source of the level's light. Its ControlProxy (on the same object, added after this
/// component) steers initialBeam and is available from the start. ControlProxy.Init instantiates
/// selectorPrefab through Player.instance, so the level scene creates the Player's object first:
/// objects awake in creation order.
/// </summary>
public class Player : SingleScript<Player>, IControlable
{
	#region Public.
	public ControlProxy controlProxy
	{
		get { return _controlProxy; }
	}

	/// <summary>
	/// False until the player is first selected (a tap on it or BUTTON_DOWN through GameManager).
	/// </summary>
	public bool notSleeping
	{
		get { return _notSleeping; }
	}

	/// <summary>
	/// Starts along the player's forward.
	/// </summary>
	public Beam initialBeam
	{
		get { return _initialBeam; }
	}
	#endregion

	#region Editor fields.
	public SelectionProxy selectorPrefab;
	#endregion

	#region Private.
	private ControlProxy _controlProxy;
	private bool _notSleeping;
	private Beam _initialBeam;
	#endregion

	#region Behaviour.
	private void Awake()
	{
		InitialiseInstance();

		_controlProxy = GetComponent<ControlProxy>();
		_initialBeam = new Beam(transform, transform.forward);
	}

	private void Start()
	{
		// A STATIC ControlProxy raises this event when it is selected (touch or gamepad).
		_controlProxy.TouchEndedOnActivated_Event += OnSelected;
		_controlProxy.activateByParent();

		_initialBeam.Act();
	}

	private void OnSelected()
	{
		_notSleeping = true;
	}
	#endregion
}
