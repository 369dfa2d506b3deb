using UnityEngine;

/// <summary>
/// Where the level's firefly comes from and where harvested energy flies to. Registers itself as
/// FireflyManager.spawner; GameGUI's firefly button (OnFirefly/OnFireflyUp) drives it.
/// </summary>
public class FireflySpawner : MonoBehaviour
{
	#region Editor fields.
	public FireflyController fireflyPrefab;
	#endregion

	#region Private.
	private FireflyController _firefly;
	#endregion

	#region Behaviour.
	private void Awake()
	{
		FireflyManager.spawner = this;
	}

	private void Start()
	{
		GameGUI.instance.SetFireflySpawner(this);
	}
	#endregion

	#region Public.
	/// <summary>
	/// Brings out a firefly held by the touch, while there is energy and none is out.
	/// </summary>
	public void OnTouch()
	{
		if (_firefly == null && FireflyManager.instance.energy > 0)
		{
			_firefly = Instantiate(fireflyPrefab, transform.position, Quaternion.identity) as FireflyController;
			_firefly.Enable(transform.position, this);
		}
	}

	public void OnTouchUp()
	{
		if (_firefly != null)
		{
			_firefly.FinishManipulation();
		}
	}

	/// <summary>
	/// The firefly is gone.
	/// </summary>
	public void NullRef()
	{
		_firefly = null;
	}
	#endregion
}
