/// <summary>
/// Base of every object placed in a level scene; GameManager finds them to build its selection
/// lists.
/// </summary>
public abstract class LevelObject : CustomBehaviour
{
	#region Public.
	public abstract LevelObjectTypes objectType
	{
		get;
	}

	public LevelObjectState objectState
	{
		get { return _objectState; }
		protected set { _objectState = value; }
	}
	#endregion

	#region Private.
	private LevelObjectState _objectState = LevelObjectState.NONE;
	#endregion
}
