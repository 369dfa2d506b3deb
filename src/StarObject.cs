/// <summary>
/// A star of the level: its first activation counts it into StarsManager.StarsCount.
/// </summary>
public class StarObject : BeamReciever
{
	#region Public.
	public override LevelObjectTypes objectType
	{
		get
		{
			return LevelObjectTypes.STAR;
		}
	}

	public override void OnActivateFirst()
	{
		StarsManager.StarsCount++;
	}
	#endregion
}
