/// <summary>
/// Collects the beam; a STATIC one becomes STATIC_USABLE (ControlProxy). Only a receiver here.
/// </summary>
public class HoarderObject : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.HOARDER;
		}
	}
	#endregion
}
