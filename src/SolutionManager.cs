using UnityEngine;

/// <summary>
/// The solution shown while the firefly is out: made for a level, then shown or hidden.
/// </summary>
public class SolutionManager : SingleScript<SolutionManager>
{
	#region Private.
	private int _world;
	private int _level;
	private bool _isEnabled;
	#endregion

	#region Behaviour.
	private void Awake()
	{
		InitialiseInstance();
	}
	#endregion

	#region Public.
	public void CreateSolution(int world, int level)
	{
		_world = world;
		_level = level;
	}

	public void Enable(bool value)
	{
		_isEnabled = value;
	}
	#endregion
}
