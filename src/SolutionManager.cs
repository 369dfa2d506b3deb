/// <summary>
/// The solution shown while the firefly is out: made for a level, then shown or hidden. This build
/// has no solutions to show, so it keeps nothing.
/// </summary>
public class SolutionManager : SingleScript<SolutionManager>
{
	#region Behaviour.
	private void Awake()
	{
		InitialiseInstance();
	}
	#endregion

	#region Public.
	public void CreateSolution(int world, int level)
	{
	}

	public void Enable(bool value)
	{
	}
	#endregion
}
