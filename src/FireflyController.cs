/*
 * Draggable firefly that the player holds to spend energy from the firefly pool. Enable places it
 * at a spawn point and starts it already touched, and touch-move events then move it at a fixed
 * camera depth. While it is held, each touch update adds to the wasted and use-time counters, and
 * the firefly disables itself when energy reaches zero. Releasing it shrinks its ghost plane and,
 * if it was dragged back into its zone, flies it to the spawn point and disables it. Disable
 * either fades it out with particles and a halo callback or destroys it at once, and both paths
 * unhook the input events registered in Init.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FireflyController : InputListener
{
	#region Public.
	// Called when firefly was touched.
	public Action FireflyTap_Event;

	// Called when firefly was disabled. Param true if was disabled by energy. False - manually.
	public Action<bool> FireflyDisable_Event;
	
	public bool isTouched
	{
		get
		{
			return _isTouched;
		}
	}

	public bool isInZone
	{
		get
		{
			return _isInZone;
		}
	}

	public bool justCreated
	{
		get
		{
			return _justCreated;
		}
	}

	public bool isMoving
	{
		get
		{
			return _isMoving;
		}
	}
	#endregion

	#region Editor fields.
	public Transform ghostPlane;
	public ParticleSystem selectionParticles;
	public ParticleSystem diedParticles;
	public BoxCollider zoneCollider;
	public GameObject modelGo;
	public Collider touchCollider;
	public TextMesh energyLabel;
	#endregion

	#region Private.
	/// <summary>
	/// Set by Enable. NullRef is called on it before either destroy path, so Disable needs Enable
	/// to have run first.
	/// </summary>
	private FireflySpawner _spawner;

	/// <summary>
	/// Screen-space depth of the firefly, reused as z in ScreenToWorldPoint so dragging keeps it at
	/// the same distance from the camera.
	/// </summary>
	private float _offsetFromCamera;

	private ControlProxy _prevListener;
	private bool _isTouched = false;

	private Camera _camera;

	public HaloProxyParams haloProxyParams;
	private HaloProxy _haloProxy;

	// Check how much it stay on the level.
	private float _touchTime;
	/// <summary>
	/// Whole seconds of _touchTime at the previous update; a wasted unit is counted each time the
	/// floor of _touchTime passes it.
	/// </summary>
	private int _touchTimeInt;

	private Vector3 _spawnPoint;
	private bool _isInZone;
	private bool _justCreated;

	private bool _isMoving;
	/// <summary>
	/// Set from outside; while true, BeginManipulation, Manipulate and FinishManipulation do
	/// nothing.
	/// </summary>
	public bool isMovingToSpawn;

	// Scale settings.
	private float _hideScale = 0.2f;
	private float _showScale = 3.4f;
	/// <summary>
	/// Shared by showCor and hideCor, so an animation started mid-way continues from the current
	/// size. It starts equal to the hide scale.
	/// </summary>
	private float _currentScale = 0.2f;
	private readonly float MOVE_SPEED = 500f;
	/// <summary>
	/// Seconds per unit of scale change: growing from 0.2 to 3.4 takes (3.4 - 0.2) * 1 = 3.2
	/// seconds.
	/// </summary>
	private float _scaleTime = 1f;
	#endregion
	
	#region Behaviour.
	/// <summary>
	/// Touch handlers registered here are removed only in Disable.
	/// </summary>
	protected override void Init()
	{
		_camera = Camera.main;
		_justCreated = true;

		// Register touch events.		
		InputManager.instance.TouchEnded_Event += TouchEndedHandler;
		InputManager.instance.TouchMoved_Event += TouchMovedHandler;
		InputManager.instance.TouchStationary_Event += TouchStationaryHandler;

		_haloProxy = gameObject.GetComponent<HaloProxy>();
		_haloProxy.Setup(haloProxyParams);
	}

	/// <summary>
	/// Counts the firefly achievement only the first time a firefly is used on a given world and
	/// level, using a saved per-level flag.
	/// </summary>
	protected override void LateInit()
	{
		int world = PlayerProfile.currentLevel.Key;
		int level = PlayerProfile.currentLevel.Value;

		// For achievement checking.
		if (!SaveManager.GetFireflyUsed(world, level))
		{
			SingleScript<AchievementsManager>.instance.UpdateAchievement("AchFireflies");
			SaveManager.SaveFireflyUsed(world, level);
		}
		
		SingleScript<SolutionManager>.instance.CreateSolution(PlayerProfile.currentLevel.Key, PlayerProfile.currentLevel.Value);
	}

	/// <summary>
	/// Only the zone collider counts; _isInZone tells FinishManipulation whether the release should
	/// send the firefly home.
	/// </summary>
	protected void OnTriggerEnter(Collider col)
	{
		if (col == zoneCollider)
		{
			_isInZone = true;
		}
	}

	protected void OnTriggerExit(Collider col)
	{
		if (col == zoneCollider)
		{
			_isInZone = false;
		}
	}
	#endregion

	#region Public.
	/// <summary>
	/// Starts in the touched state, so the ongoing touch that spawned it drags it right away. pos
	/// is stored as the point MoveToSpawnPoint returns to.
	/// </summary>
	public void Enable(Vector3 pos, FireflySpawner spawnerRef)
	{
		GameGUI.instance.HideFirefly(true);

		_spawnPoint = pos;
		_spawner = spawnerRef;
		SingleScript<SolutionManager>.instance.Enable(true);
		
		StartCoroutine("showCor");
		_haloProxy.GlowUp();

		_offsetFromCamera = _camera.WorldToScreenPoint(transform.position).z;

		_isTouched = true;

		SoundManager.PlaySound(this, "FFMove", true);
		SoundManager.PlaySound(this, "EnTick", true);
	}
	
	/// <summary>
	/// byTime true means energy ran out: the model hides, death particles play, and destruction
	/// waits for the halo's deactivate callback. Otherwise the firefly is destroyed at once. The
	/// event fires before any teardown.
	/// </summary>
	public void Disable(bool byTime = false)
	{
		if (FireflyDisable_Event != null)
		{
			FireflyDisable_Event(byTime);
		}
		
		GameGUI.instance.HideFirefly(false);		
		SingleScript<SolutionManager>.instance.Enable(false);

		// Delete from events.		
		InputManager.instance.TouchEnded_Event -= TouchEndedHandler;
		InputManager.instance.TouchMoved_Event -= TouchMovedHandler;
		InputManager.instance.TouchStationary_Event -= TouchStationaryHandler;

		// Lets the active listener take touches again after BeginManipulation silenced it.
		if (InputManager.instance.currentActivated != null)
		{
			InputManager.instance.currentActivated.IgnoreTouches(false);
		}

		touchCollider.enabled = false;

		if (byTime)
		{
			_isTouched = false;
			modelGo.SetActive(false);

			diedParticles.enableEmission = true;
			diedParticles.Play();

			_haloProxy.Deactivate_Event += DeactivateCallback;
			_haloProxy.GlowDown();

			SoundManager.PlaySound("EnEnd");

			SoundManager.StopSound(this, "FFMove", true);
			SoundManager.StopSound(this, "EnTick", true);
		}
		else
		{
			SoundManager.StopSound(this, "FFMove");
			SoundManager.StopSound(this, "EnTick");
			_spawner.NullRef();
			Destroy(gameObject);
		}
	}

	private void DeactivateCallback()
	{
		GameGUI.instance.fireflyButtonCollider.enabled = true;
		_spawner.NullRef();
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Touches are ignored while a MoveTo flight runs.
	/// </summary>
	protected override void onTouchBegan(iPhoneTouch t, RaycastHit hitInfo, bool isReallyTouched = true)
	{
		if (isReallyTouched && !_isMoving)
		{
			BeginManipulation(isReallyTouched);
		}
	}

	/// <summary>
	/// Recomputes the camera depth from the current position and mutes the active listener's
	/// touches. It also restarts the grow animation, stopping any shrink in progress, and blocks
	/// the firefly GUI button until release.
	/// </summary>
	public void BeginManipulation(bool isReallyTouched)
	{
		if (!_isMoving && !isMovingToSpawn)
		{
			_offsetFromCamera = _camera.WorldToScreenPoint(transform.position).z;

			energyLabel.gameObject.SetActive(true);

			if (InputManager.instance.currentActivated != null)
			{
				InputManager.instance.currentActivated.IgnoreTouches(true);
			}

			selectionParticles.enableEmission = true;
			selectionParticles.Play();
			// StopAllCoroutines would also stop a MoveTo flight, but the _isMoving check above
			// rules that out here.
			StopAllCoroutines();
			StartCoroutine("showCor");
			_haloProxy.GlowUp();
						
			if (FireflyTap_Event != null)
			{
				FireflyTap_Event();
			}

			GameGUI.instance.fireflyButtonCollider.enabled = false;
			
			_isTouched = isReallyTouched;

			SoundManager.PlaySound("FFSelect");
			SoundManager.PlaySound(this, "FFMove", true);
			SoundManager.PlaySound(this, "EnTick", true);

			// Last, so a firefly that it disables at zero energy stays untouched and silent.
			UpdateEnergyState();
		}
	}

	/// <summary>
	/// _justCreated becomes false on the first drag, so a release in the zone counts as a return
	/// only once the firefly has been moved.
	/// </summary>
	public void Manipulate(Vector3 worldPos)
	{
		if (_isTouched && !isMovingToSpawn)
		{
			_justCreated = false;
			transform.position = worldPos;
			
			_haloProxy.UpdatePosition(worldPos);			
			UpdateEnergyState();
		}
	}
	#endregion

	#region Private.
	private void TouchMovedHandler(iPhoneTouch t)
	{
		if (_isTouched)
		{
			Manipulate(_camera.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, _offsetFromCamera)));
		}
	}

	/// <summary>
	/// _isTouched is true here, so the toggle sets it false. A release inside the zone sends the
	/// firefly back to spawn unless it has not been dragged since creation; in that case only the
	/// flag is cleared, so the next in-zone release returns it.
	/// </summary>
	public void FinishManipulation()
	{
		if (_isTouched && !isMovingToSpawn)
		{
			_isTouched = !_isTouched;

			if (InputManager.instance.currentActivated != null)
			{
				InputManager.instance.currentActivated.IgnoreTouches(false);
			}

			StopAllCoroutines();
			StartCoroutine("hideCor");

			_haloProxy.GlowDown();
			energyLabel.gameObject.SetActive(false);

			if (_isInZone)
			{
				if (!_justCreated)
				{
					MoveToSpawnPoint();
				}
				else
				{
					_justCreated = false;
				}
			}

			SoundManager.StopSound(this, "FFMove", true);
			SoundManager.StopSound(this, "EnTick", true);

			GameGUI.instance.fireflyButtonCollider.enabled = true;
		}
	}

	private void TouchStationaryHandler(iPhoneTouch t)
	{
		if (_isTouched)
		{
			UpdateEnergyState();
		}
	}

	public void TouchEndedHandler(iPhoneTouch t)
	{		
		if (_isTouched)
		{
			FinishManipulation();
		}
	}

	public void MoveToSpawnPoint()
	{
		StartCoroutine(MoveTo(_spawnPoint));
		SoundManager.PlaySound("FFBack");
	}

	/// <summary>
	/// Flies 50 units along both x and z (about 70.7 units in all) and keeps the firefly enabled.
	/// </summary>
	public void MoveFromSpawnPoint()
	{
		StartCoroutine(MoveTo(transform.position + (new Vector3(-1f, 0f, -1f) * 50f), false));
	}

	/// <summary>
	/// Stops when the distance travelled from the start reaches the initial distance, then snaps to
	/// the target; at 500 units per second a 100-unit trip takes about 0.2 s. With needDisable the
	/// firefly is disabled on arrival, before _isMoving is cleared.
	/// </summary>
	private IEnumerator MoveTo(Vector3 targetPos, bool needDisable = true)
	{
		_isMoving = true;	

		Vector3 startPos = transform.position;
		float fullPath = (targetPos - transform.position).magnitude;

		while((transform.position - startPos).magnitude < fullPath)
		{
			UpdatePosition(Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * MOVE_SPEED));
			yield return null;
		}

		UpdatePosition(targetPos);

		if (needDisable)
		{
			Disable();
		}

		_isMoving = false;
	}

	private void UpdatePosition(Vector3 pos)
	{
		transform.position = pos;
		_haloProxy.UpdatePosition(transform.position);
	}

	/// <summary>
	/// Called on begin, on each move and on each stationary touch. One wasted unit is reported each
	/// time the floor of the accumulated touch time rises: after frames of 0.6 s and 0.5 s,
	/// _touchTime is 1.1, and (int)1.1 = 1 &gt; 0 counts one. At zero or less energy it disables
	/// the firefly as run out instead.
	/// </summary>
	private void UpdateEnergyState()
	{
		energyLabel.text = FireflyManager.instance.energy.ToString();

		// Check if time has runout.
		if (FireflyManager.instance.energy > 0)
		{
			_touchTime += Time.deltaTime;
			
			if ((int)_touchTime > _touchTimeInt)
			{
				FireflyManager.IncreaseWasted(1);
			}
			
			FireflyManager.IncreaseUseTime(Time.deltaTime);
			_touchTimeInt = (int)_touchTime;	
		}
		else
		{
			Disable(true);
		}
	}
	#endregion

	#region Coroutines.
	/// <summary>
	/// Duration is proportional to the remaining scale gap; with no gap the loop is skipped. Each
	/// frame lerps from the already updated scale with a growing factor, so the size nears the
	/// target early and is snapped to it at the end.
	/// </summary>
	IEnumerator showCor()
	{
		float timeToScale = (_showScale - _currentScale) * _scaleTime;
		float time = 0f;
		while(time < timeToScale)
		{
			float factor = time / timeToScale;
			_currentScale = Mathf.Lerp(_currentScale, _showScale, factor);			
			ghostPlane.localScale = new Vector3(_currentScale, _currentScale, _currentScale);

			yield return null;
			time += Time.deltaTime;
		}

		_currentScale = _showScale;
		ghostPlane.localScale = new Vector3(_currentScale, _currentScale, _currentScale);
	}
	
	/// <summary>
	/// Mirrors showCor toward _hideScale; from 3.4 it runs (3.4 - 0.2) * 1 = 3.2 s.
	/// </summary>
	IEnumerator hideCor()
	{
		float timeToScale = (_currentScale - _hideScale) * _scaleTime;
		float time = 0f;
		while(time < timeToScale)
		{
			float factor = time / timeToScale;
			_currentScale = Mathf.Lerp(_currentScale, _hideScale, factor);			
			ghostPlane.localScale = new Vector3(_currentScale, _currentScale, _currentScale);
			yield return null;			
			time += Time.deltaTime;
		}
		
		_currentScale = _hideScale;
		ghostPlane.localScale = new Vector3(_currentScale, _currentScale, _currentScale);
	}
	#endregion
}
