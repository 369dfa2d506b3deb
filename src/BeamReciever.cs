using UnityEngine;
using System.Collections;

/// <summary>
/// A level object the beam can light. Lit, it starts its activation; ACTIVATION_TIME later it is
/// ACTIVATED and its ControlProxy (on it or a child) becomes available. Unlit before that, the
/// activation breaks; unlit after, it deactivates.
/// </summary>
public abstract class BeamReciever : LevelObject, IControlable
{
	#region Public.
	public ControlProxy controlProxy
	{
		get { return _controlProxy; }
	}

	/// <summary>
	/// Called by the beam each time it starts or stops reaching this object.
	/// </summary>
	public void SetLit(bool lit)
	{
		if (lit == _isLit)
		{
			return;
		}

		_isLit = lit;
		// A new id makes a running activation wait stop short.
		_activationId++;

		if (lit)
		{
			OnStartActivation();
			StartCoroutine(Activation(_activationId));
		}
		else if (objectState == LevelObjectState.ACTIVATED)
		{
			objectState = LevelObjectState.NONE;
			OnDeactivate();
		}
		else
		{
			OnBreakActivation();
		}
	}

	public virtual void OnActivate() {}
	public virtual void OnDeactivate() {}
	public virtual void OnActivateFirst() {}
	#endregion

	#region Private.
	private const float ACTIVATION_TIME = 1f;

	private ControlProxy _controlProxy;
	private bool _isLit;
	private bool _wasActivated;
	private int _activationId;
	#endregion

	#region Behaviour.
	/// <summary>
	/// Subclasses declare no Awake of their own (BanditController has its own Start), so this runs
	/// for all of them.
	/// </summary>
	private void Awake()
	{
		_controlProxy = GetComponentInChildren<ControlProxy>();

		// The level is built with the parts already done: the energy object of a level whose fly
		// was harvested.
		if (objectType == LevelObjectTypes.ENERGY && PlayerProfile.currentLevelStatus.flyHarvested)
		{
			PreConstructObject();
		}
	}

	protected virtual void OnStartActivation() {}
	protected virtual void OnBreakActivation() {}
	protected virtual void PreConstructObject() {}
	#endregion

	#region Coroutines.
	IEnumerator Activation(int activationId)
	{
		yield return new WaitForSeconds(ACTIVATION_TIME);

		if (activationId != _activationId)
		{
			yield break;
		}

		objectState = LevelObjectState.ACTIVATED;
		if (!_wasActivated)
		{
			_wasActivated = true;
			OnActivateFirst();
		}
		OnActivate();

		// Receivers without a ControlProxy (star, energy, bandit) are only lit.
		if (_controlProxy != null)
		{
			_controlProxy.activateByParent();
		}
	}
	#endregion
}
