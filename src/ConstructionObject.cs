/// <summary>
/// A part of a construction lit by the beam; only a receiver here.
/// </summary>
public class ConstructionObject : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.CONSTRUCTION;
		}
	}
	#endregion
}
