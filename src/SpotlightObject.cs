/// <summary>
/// Sends light where it faces; only a receiver here.
/// </summary>
public class SpotlightObject : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.SPOTLIGHT;
		}
	}
	#endregion
}
