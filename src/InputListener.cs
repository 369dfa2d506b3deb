using UnityEngine;

/// <summary>
/// Base of everything the player can touch or select with the gamepad. InputManager calls the hooks.
/// </summary>
public abstract class InputListener : CustomBehaviour
{
	#region Private.
	private bool _isInited;
	private bool _isLateInited;
	private bool _ignoreTouches;
	#endregion

	#region Behaviour.
	// A subclass that declares its own Awake or Start hides these (the engine calls only the most
	// derived one, see MainMenuLevelItem.Awake), so the first touch or gamepad selection also calls
	// EnsureInit.
	private void Awake()
	{
		EnsureInit();
	}

	private void Start()
	{
		EnsureInit();
		if (!_isLateInited)
		{
			_isLateInited = true;
			LateInit();
		}
	}

	/// <summary>
	/// Runs Init the first time only.
	/// </summary>
	private void EnsureInit()
	{
		if (!_isInited)
		{
			_isInited = true;
			Init();
		}
	}

	protected virtual void Init() { }
	protected virtual void LateInit() { }
	#endregion

	#region Public.
	public virtual void Deactivate() { }

	/// <summary>
	/// While true the touch hooks are not called; gamepad calls still are.
	/// </summary>
	public void IgnoreTouches(bool ignore)
	{
		_ignoreTouches = ignore;
	}

	/// <summary>
	/// Makes this the current listener, so the right stick steers it, then lets it react.
	/// </summary>
	public void OnGamePadSelected()
	{
		EnsureInit();
		InputManager.instance.ActivateListener(this);
		onGamepadSelect();
	}

	/// <summary>
	/// Clears the selection: Deactivate runs and nothing is the current listener any more.
	/// </summary>
	public void OnGamePadDeSelected()
	{
		if (InputManager.instance.currentActivated == this)
		{
			InputManager.instance.ActivateListener(null);
		}
	}

	public void OnGamepadAction()
	{
		onGamepadAction();
	}
	#endregion

	#region Touch dispatch (called by InputManager).
	internal void DispatchTouchBegan(iPhoneTouch t, RaycastHit hitInfo)
	{
		EnsureInit();
		if (!_ignoreTouches)
			onTouchBegan(t, hitInfo, true);
	}

	internal void DispatchTouchMoved(iPhoneTouch t, bool isSameTouchAsSelection)
	{
		if (!_ignoreTouches)
			onTouchMoved(t, isSameTouchAsSelection);
	}

	internal void DispatchTouchStationary(iPhoneTouch t)
	{
		if (!_ignoreTouches)
			onTouchStationary(t);
	}

	internal void DispatchTouchEnded(iPhoneTouch t)
	{
		if (!_ignoreTouches)
			onTouchEnded(t);
	}
	#endregion

	#region Hooks.
	protected virtual void onTouchBegan(iPhoneTouch t, RaycastHit hitInfo, bool isReallyTouched = true) { }
	protected virtual void onTouchMoved(iPhoneTouch t, bool isSameTouchAsSelection) { }
	protected virtual void onTouchStationary(iPhoneTouch t) { }
	protected virtual void onTouchEnded(iPhoneTouch t) { }
	protected virtual void onGamepadSelect() { }
	protected virtual void onGamepadAction() { }
	#endregion
}
