/// <summary>
/// Reflects the beam about its face (its -forward, the side ControlProxy turns toward the stick
/// or the finger); lit, it can be turned.
/// </summary>
public class MirrorObject : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.MIRROR;
		}
	}

	/// <summary>
	/// The beam that reaches this mirror (its direction is the incoming one); null while unlit.
	/// </summary>
	public Beam anyBeam
	{
		get;
		set;
	}

	public override void OnActivateFirst()
	{
		NonScriptableSingleton<BeamCounter>.instance.CountReflection();
	}
	#endregion
}
