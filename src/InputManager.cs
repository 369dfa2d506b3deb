using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Turns the engine's touches into the game's touch events: one finger drives the listener under it
/// and the global touch events, two fingers the multi-touch events, and buttons are pressed by touch.
/// </summary>
public class InputManager : SingleScript<InputManager>
{
	#region Public.
	public event Action<iPhoneTouch, RaycastHit> TouchBegan_Event;
	public event Action<iPhoneTouch> TouchMoved_Event;
	public event Action<iPhoneTouch> TouchStationary_Event;
	public event Action<iPhoneTouch> TouchEnded_Event;

	public event Action<iPhoneTouch, iPhoneTouch> MultiTouchBegan_Event;
	public event Action<iPhoneTouch, iPhoneTouch> MultiTouchMoved_Event;
	public event Action MultiTouchEnded_Event;

	/// <summary>
	/// The listener the gamepad steers and that gets the moves of touches begun elsewhere.
	/// </summary>
	public InputListener currentActivated
	{
		get { return _currentActivated; }
	}

	/// <summary>
	/// What the ray through the current touch hit when it began; empty when it hit nothing.
	/// </summary>
	public RaycastHit currentHitInfo
	{
		get { return _currentHitInfo; }
	}

	/// <summary>
	/// The current touch went farther than MOVE_THRESHOLD from where it began (or became a pinch).
	/// </summary>
	public bool hasMoved
	{
		get { return _hasMoved; }
	}

	/// <summary>
	/// The current touch stood still after its last move.
	/// </summary>
	public bool wasStat
	{
		get { return _wasStat; }
	}

	/// <summary>
	/// The current touch began on a GuiScroll list and dragged it.
	/// </summary>
	public bool guiMoved
	{
		get { return _guiMoved; }
	}
	#endregion

	#region Private.
	// A touch counts as a drag once it is more than 10 px from where it began; less is finger jitter
	// and still a tap.
	private const float MOVE_THRESHOLD = 10f;

	// Off until the scene turns it on: GameManager, CameraController and CSOpenCutscene call
	// SetEnable(true) once their fade-in is over.
	private bool _isEnabled = false;

	// Where each finger was on the previous frame, by fingerId.
	private Dictionary<int, Vector2> _prevPositions = new Dictionary<int, Vector2>();

	private InputListener _currentActivated;
	private InputListener _touchedListener;
	private PelnevikButton _pressedButton;
	private RaycastHit _currentHitInfo;

	private bool _isTouching;
	private bool _isGameTouch;
	private bool _isOnScroll;
	private Vector2 _beganPosition;
	private bool _hasMoved;
	private bool _wasStat;
	private bool _guiMoved;

	private bool _isMulti;
	private bool _isGameMulti;
	private bool _isMultiEnded;
	#endregion

	#region Behaviour.
	private void Awake()
	{
		InitialiseInstance();
	}

	private void Update()
	{
		if (!_isEnabled)
			return;

		Touch[] touches = Input.touches;
		iPhoneTouch[] emulTouches = new iPhoneTouch[touches.Length];
		bool allEnded = true;

		for (int i = 0; i < touches.Length; i++)
		{
			Touch touch = touches[i];
			Vector2 prevPos;
			if (touch.phase == TouchPhase.Began || !_prevPositions.TryGetValue(touch.fingerId, out prevPos))
			{
				prevPos = touch.position;
			}
			emulTouches[i] = touch.ToEmulTouch(prevPos);

			if (IsEnding(emulTouches[i]))
			{
				_prevPositions.Remove(touch.fingerId);
			}
			else
			{
				_prevPositions[touch.fingerId] = touch.position;
				allEnded = false;
			}
		}

		if (emulTouches.Length >= 2)
		{
			ProcessMultiTouch(emulTouches[0], emulTouches[1]);
			// Every finger lifted in the same frame: the single touch ends with them.
			if (allEnded)
			{
				EndTouch(emulTouches[0]);
			}
			return;
		}

		if (_isMulti)
		{
			EndMultiTouch();
			_isMulti = false;
		}

		if (emulTouches.Length == 1)
		{
			ProcessTouch(emulTouches[0]);
		}
	}
	#endregion

	#region Public.
	public void SetEnable(bool enable)
	{
		_isEnabled = enable;
	}

	/// <summary>
	/// Makes listener the current one; a previous, different one is deactivated. Null only clears it.
	/// </summary>
	public void ActivateListener(InputListener listener)
	{
		if (_currentActivated != null && _currentActivated != listener)
		{
			_currentActivated.Deactivate();
		}
		_currentActivated = listener;
	}
	#endregion

	#region Private.
	private bool IsEnding(iPhoneTouch t)
	{
		return t.phase == iPhoneTouchPhase.Ended || t.phase == iPhoneTouchPhase.Canceled;
	}

	/// <summary>
	/// Moves, stops and ends of the touched listener go to it; those of a touch begun elsewhere go to
	/// the current listener, told that this is not the touch that selected it.
	/// </summary>
	private InputListener receiver
	{
		get { return _touchedListener != null ? _touchedListener : _currentActivated; }
	}

	private void ProcessTouch(iPhoneTouch t)
	{
		if (t.phase == iPhoneTouchPhase.Began)
		{
			BeginTouch(t);
			return;
		}

		// Moves of a touch whose beginning was not seen (it began while input was off) are dropped.
		if (!_isTouching)
			return;

		if (t.phase == iPhoneTouchPhase.Moved)
		{
			_wasStat = false;
			UpdateMoved(t);

			if (_isGameTouch)
			{
				InputListener listener = receiver;
				if (TouchMoved_Event != null)
					TouchMoved_Event(t);
				if (listener != null)
					listener.DispatchTouchMoved(t, listener == _touchedListener);
			}
		}
		else if (t.phase == iPhoneTouchPhase.Stationary)
		{
			_wasStat = true;

			if (_isGameTouch)
			{
				InputListener listener = receiver;
				if (TouchStationary_Event != null)
					TouchStationary_Event(t);
				if (listener != null)
					listener.DispatchTouchStationary(t);
			}
		}
		else
		{
			UpdateMoved(t);
			EndTouch(t);
		}
	}

	/// <summary>
	/// A button under the touch takes it: it is pressed and the game does not see the touch. While a
	/// popup is open the game does not see touches either: its handlers (CameraController, the level
	/// items, ControlProxy) do not check for popups, just as GamepadController sends pad input only
	/// to the popup then.
	/// </summary>
	private void BeginTouch(iPhoneTouch t)
	{
		_isTouching = true;
		_isGameTouch = !NonScriptableSingleton<PopupManager>.instance.isPopup;
		_beganPosition = t.position;
		_hasMoved = false;
		_wasStat = false;
		_guiMoved = false;
		_touchedListener = null;

		_isOnScroll = GuiAt<GuiScroll>(t.position) != null;
		_pressedButton = GuiAt<PelnevikButton>(t.position);
		if (_pressedButton != null)
		{
			_isGameTouch = false;
			_pressedButton.OnTouchDown();
		}

		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(t.position), out hit))
		{
			if (_isGameTouch)
			{
				_touchedListener = hit.collider.GetComponentInParent<InputListener>();
				if (_touchedListener != null)
					_touchedListener.DispatchTouchBegan(t, hit);
			}
		}
		else
		{
			hit = new RaycastHit();
		}

		_currentHitInfo = hit;

		if (_isGameTouch && TouchBegan_Event != null)
			TouchBegan_Event(t, hit);
		// A touch in a level keeps the controls reminder away.
		if (_isGameTouch && GameManager.instance != null)
			GameManager.instance.ResetRemindTimer();
	}

	private void UpdateMoved(iPhoneTouch t)
	{
		if (!_hasMoved && Vector2.Distance(t.position, _beganPosition) > MOVE_THRESHOLD)
			_hasMoved = true;

		_guiMoved = _isOnScroll && _hasMoved;
	}

	/// <summary>
	/// The pressed button is released: pressed when the touch ends on it, freed otherwise.
	/// </summary>
	private void EndTouch(iPhoneTouch t)
	{
		if (!_isTouching)
			return;
		_isTouching = false;

		if (_pressedButton != null)
		{
			PelnevikButton button = t.phase == iPhoneTouchPhase.Ended ? GuiAt<PelnevikButton>(t.position) : null;

			PelnevikButton pressed = _pressedButton;
			_pressedButton = null;
			if (button == pressed)
				pressed.OnTouchUp();
			else
				pressed.OnFree();
		}

		if (_isGameTouch)
		{
			InputListener listener = receiver;
			if (TouchEnded_Event != null)
				TouchEnded_Event(t);
			if (listener != null)
				listener.DispatchTouchEnded(t);
		}

		_touchedListener = null;
	}

	/// <summary>
	/// The GUI under a screen point, through every camera that shows it: popups have a camera of
	/// their own beside the scene's main one.
	/// </summary>
	private T GuiAt<T>(Vector2 position) where T : Component
	{
		foreach (Camera cam in FindObjectsOfType<Camera>())
		{
			RaycastHit hit;
			if (cam.enabled && Physics.Raycast(cam.ScreenPointToRay(position), out hit) && hit.collider.GetComponentInParent<T>() != null)
				return hit.collider.GetComponentInParent<T>();
		}
		return null;
	}

	/// <summary>
	/// A pinch is never a tap, so hasMoved is set when it begins.
	/// </summary>
	private void ProcessMultiTouch(iPhoneTouch t1, iPhoneTouch t2)
	{
		if (!_isMulti)
		{
			_isMulti = true;
			_isMultiEnded = false;
			_isGameMulti = !NonScriptableSingleton<PopupManager>.instance.isPopup;
			_hasMoved = true;

			if (_isGameMulti && MultiTouchBegan_Event != null)
				MultiTouchBegan_Event(t1, t2);
		}
		else if (IsEnding(t1) || IsEnding(t2))
		{
			EndMultiTouch();
		}
		else if (t1.phase == iPhoneTouchPhase.Moved || t2.phase == iPhoneTouchPhase.Moved)
		{
			if (_isGameMulti && MultiTouchMoved_Event != null)
				MultiTouchMoved_Event(t1, t2);
		}
	}

	private void EndMultiTouch()
	{
		if (_isMultiEnded)
			return;
		_isMultiEnded = true;

		if (_isGameMulti && MultiTouchEnded_Event != null)
			MultiTouchEnded_Event();
	}
	#endregion
}
