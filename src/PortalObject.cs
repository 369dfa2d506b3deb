/// <summary>
/// Turns to face where it sends what it receives; only a receiver here.
/// </summary>
public class PortalObject : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.PORTAL;
		}
	}
	#endregion
}
