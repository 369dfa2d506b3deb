/// <summary>
/// Level object of bandit type that answers the receiver hooks only with animation: it idles on
/// start and on deactivation, plays hide when activation starts, and plays hide reversed when
/// activation breaks.
/// </summary>
public class BanditController : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.BANDIT;
		}
	}
	#endregion

	#region Editor fields.
	public AnimationProxy animProxy;
	#endregion

	#region Behaviour.
	protected void Start()
	{
		animProxy.playClip("idle");
	}

	public override void OnActivate() {}

	public override void OnDeactivate()
	{
		animProxy.playClip("idle");
	}

	protected override void OnStartActivation()
	{
		animProxy.playClip("hide");
	}	

	protected override void OnBreakActivation()
	{
		animProxy.playClip("hide", AnimPlayMode.REVERSE);
	}
	#endregion
}
