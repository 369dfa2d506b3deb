/*
 * Level session controller and singleton. It loads the current level scene additively and fades
 * the screen in, then starts the play and reminder timers. Pause and resume shift the timer start
 * points by the paused span, and completion records the end time, reports analytics and raises the
 * level-complete event. Gamepad axis and button events select and drive controllable objects,
 * touch the active bud, act on the active listener or pause. All of them are ignored while a popup
 * shows, the level unloads or it has finished. Leaving fades to black before the next scene loads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : SingleScript<GameManager>
{
	#region Public.
	public bool isPaused
	{
		get {return _isPaused;}
	}

	// Is current level unload.
	public bool isUnloading
	{
		get;
		private set;
	}

	public string starsTxt
	{
		get;
		private set;
	}

	public string timeTxt
	{
		get;
		private set;
	}

	public string totalTxt
	{
		get;
		private set;
	}

	public string recordTxt
	{
		get;
		private set;
	}

	public bool wasCompleted
	{
		get;
		private set;
	}

	public bool wasEnough
	{
		get;
		private set;
	}

	public LevelState cachedLevelState
	{
		get;
		private set;
	}

	// Called when level completed.
	public event Action LevelComplete_Event; 

	public bool isFinished
	{
		get;
		private set;
	}

	/// <summary>
	/// Meaningful once OnComplete sets the end time. Resume pushes the start forward by each pause
	/// length, so paused spans are excluded.
	/// </summary>
	public float playTime
	{
		get
		{
			return _endTime - _startTime;
		}
	}
	#endregion

	#region Editor fields.
	public MeshRenderer fadeRenderer;
	public TextMesh levelTitle;
	#endregion

	#region Private.
	private int _launchAmount;

	private float _startTime;
	private float _startPauseTime;
	private float _endTime;

	private float _remindControlsStart;
	private float _remindControlsPause;
	private float _remindForceStart;
	private float _remindForcePause;
	
	private readonly float FADE_SPEED = 1f;
	private readonly float REMIND_BY_CONTROLS_TIME = 15f;
	private readonly float REMIND_FORCE_TIME = 100f;

	/// <summary>
	/// Starts true so reminders do not tick until the fade-in calls StartCount.
	/// </summary>
	private bool _isPaused = true;
	#endregion

	#region Behaviour.
	/// <summary>
	/// Snapshots the profile's world-completion flags and level state as they were when the level
	/// opened. The title shows the zero-based level value plus one, so value 0 reads as level 1.
	/// </summary>
	void Awake()
	{
		InitialiseInstance();
		
		// Title configurate.
		int levelNumber = PlayerProfile.currentLevel.Value + 1;
		levelTitle.text = LocaleManager.GetText("LevelName") + " " + levelNumber;
		
		// Cached translatable text.
		starsTxt = LocaleManager.GetText("Stars");
		timeTxt = LocaleManager.GetText("Time");
		totalTxt = LocaleManager.GetText("Total");
		recordTxt = LocaleManager.GetText("Record");
		wasCompleted = PlayerProfile.isCurrentWorldCompleted;
		wasEnough = PlayerProfile.starsEnoughForCurrentWorld;
		cachedLevelState = PlayerProfile.currentLevelStatus.levelState;
	}

	/// <summary>
	/// Gamepad hints are loaded from Resources and parented to the game GUI. World 0 levels 0 to 2
	/// get their own hint, but not on first launch; world 1 gets a teleportation hint on levels 0
	/// and 1 and a discharge hint on levels 11 and 12.
	/// </summary>
	void Start()
	{
		StartCoroutine(LoadLevel());		
		GamepadController.GamePadButtonsInput_Event += ProcessButtons;
		GamepadController.GamePadAxisInput_Event += ProcessAxis;
		
		// Instantiate Gamepad hint.
		int levelIndex = PlayerProfile.currentLevel.Value;
		int worldIndex = PlayerProfile.currentLevel.Key;
		
		if (worldIndex == 0)
		{
			if (levelIndex >= 0 && levelIndex < 3 && !PlayerProfile.isFirstLaunch)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/GamepadHints/Level" + levelIndex), new Vector3(0f, 0f, 0f), Quaternion.Euler(270f, 0f, 0f)) as GameObject;
				go.transform.parent = GameGUI.instance.transform;
			}
		}
		// Second world
		else if (worldIndex == 1)
		{
			if (levelIndex >= 0 && levelIndex < 2)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/GamepadHints/Teleportation"), new Vector3(0f, 0f, 0f), Quaternion.Euler(270f, 0f, 0f)) as GameObject;
				go.transform.parent = GameGUI.instance.transform;
			}
			else if (levelIndex == 11 || levelIndex == 12)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/GamepadHints/Discharge"), new Vector3(0f, 0f, 0f), Quaternion.Euler(270f, 0f, 0f)) as GameObject;
				go.transform.parent = GameGUI.instance.transform;
			}
		}
	}

	/// <summary>
	/// After 15 s of unpaused play without a reset, the reminder shows and both timers restart.
	/// ResetRemindTimer restarts only the controls timer, so while gamepad control keeps arriving
	/// the force timer still reaches 100 s and restarts both without showing the reminder.
	/// </summary>
	void Update()
	{
		if (!_isPaused)
		{
			if ((Time.time - _remindControlsStart) >= REMIND_BY_CONTROLS_TIME)
			{
				GameGUI.instance.ShowReminder();
				_remindControlsStart = Time.time;
				_remindForceStart = Time.time;
			}

			if ((Time.time - _remindForceStart) >= REMIND_FORCE_TIME)
			{
				_remindForceStart = Time.time;
				_remindControlsStart = Time.time;
			}			
		}
	}

	/// <summary>
	/// Records the pause start for each timer so OnResume can add the paused span to each start.
	/// Any pending HideTitle is cancelled so the title stays up while paused.
	/// </summary>
	public void OnPause()
	{
		_startPauseTime = Time.time;
		_remindControlsPause = Time.time;
		_remindForcePause = Time.time;

		CancelInvoke("HideTitle");
		ShowTitle();
		
		_isPaused = true;
	}

	/// <summary>
	/// Example: start at 10 s, paused at 30 s, resumed at 40 s; the start becomes 20 s, so playTime
	/// at completion at 50 s is 30 s.
	/// </summary>
	public void OnResume()
	{
		_startTime += Time.time - _startPauseTime;
		_remindControlsStart += Time.time - _remindControlsPause;
		_remindForceStart += Time.time - _remindForcePause;
		
		HideTitle();
		
		_isPaused = false;
	}

	public void ResetRemindTimer()
	{
		_remindControlsStart = Time.time;
	}

	/// <summary>
	/// Sets isFinished first, which makes the gamepad handlers ignore input, then logs the finish
	/// with the star count before notifying listeners.
	/// </summary>
	public void OnComplete()
	{
		isFinished = true;
		_endTime = Time.time;

		string currentLevel = ValuesConverter.LevelName(PlayerProfile.currentLevel.Key + 1,PlayerProfile.currentLevel.Value + 1);
		AnalyticsManager.EndLevelStart(_launchAmount);
		AnalyticsManager.LogLevelFinish(currentLevel, StarsManager.StarsCount);

		if (LevelComplete_Event != null)
		{
			LevelComplete_Event();
		}
	}

	/// <summary>
	/// Logs the finish with -1 in place of a star count; it neither sets isFinished nor raises the
	/// event.
	/// </summary>
	public void OnFinish()
	{
		string currentLevel = ValuesConverter.LevelName(PlayerProfile.currentLevel.Key + 1,PlayerProfile.currentLevel.Value + 1);
		AnalyticsManager.EndLevelStart(_launchAmount);
		AnalyticsManager.LogLevelFinish(currentLevel, -1);
	}
	
	/// <summary>
	/// Input stays disabled for the whole fade, and FadeDown sets isUnloading, which also blocks
	/// gamepad handling.
	/// </summary>
	public void UnloadWithFade(SceneType scene)
	{
		InputManager.instance.SetEnable(false);
		StartCoroutine(FadeDown(scene));
	}

	public void StartCount()
	{
		_startTime = Time.time;

		_remindControlsStart = Time.time;
		_remindForceStart = Time.time;

		_isPaused = false;
	}

	/// <summary>
	/// Builds a new list from every LevelObject in the loaded scenes on each call.
	/// </summary>
	public List<LevelObject> GetLevelObjectsList()
	{
		return new List<LevelObject>(FindObjectsOfType(typeof(LevelObject)) as LevelObject[]);
	}
	
	/// <summary>
	/// Excludes reversed objects and bud and star types.
	/// </summary>
	public List<LevelObject> GetSelectableLevelObjectsList()
	{
		List<LevelObject> selectable = new List<LevelObject>();
		List<LevelObject> levelObjects = GetLevelObjectsList();

		foreach(LevelObject levelObject in levelObjects)
		{
			if (levelObject.objectState != LevelObjectState.REVERSED)
			{
				if (levelObject.objectType != LevelObjectTypes.BUD && levelObject.objectType != LevelObjectTypes.STAR)
				{
					selectable.Add(levelObject);
				}
			}
		}

		return selectable;
	}
	
	/// <summary>
	/// Proxies without a BeamReciever component are always selectable. Others must not be reversed,
	/// must not be a bud or star, and must not have static control caps.
	/// </summary>
	public List<ControlProxy> GetSelectableControlProxiesList()
	{
		List<ControlProxy> selectable = new List<ControlProxy>();
		
		List<ControlProxy> proxies = new List<ControlProxy>(FindObjectsOfType(typeof(ControlProxy)) as ControlProxy[]);

		foreach(ControlProxy proxy in proxies)
		{
			IControlable controlable = proxy.GetComponent<BeamReciever>();

			// For B.I.T.
			if (controlable == null)
			{
				controlable = GetComponent<Player>();
				selectable.Add(proxy);
			}
			else
			{
				BeamReciever receiver = controlable as BeamReciever;
				if (receiver.objectState != LevelObjectState.REVERSED)
				{
					if (receiver.objectType != LevelObjectTypes.BUD
					    && receiver.objectType != LevelObjectTypes.STAR
					    && receiver.controlProxy.controlCaps != ControlType.STATIC)
					{
						selectable.Add(proxy);
					}
				}
			}
		}

		return selectable;
	}
	#endregion

	#region Gamepad.
	/// <summary>
	/// The right stick drives the active proxy on every event. The left stick and d-pad select only
	/// on the press-begin event, and only while the player is not sleeping.
	/// </summary>
	private void ProcessAxis(GamepadAxisState ctrl)
	{
		if (PopupManager.instance.isPopup || isUnloading || isFinished)
		{
			return;
		}

		Vector2 direction = ctrl.direction;
		GamepadPressState state = ctrl.pressed;

		switch(ctrl.control)
		{
		case GamepadAxisControl.ANALOG_RIGHT:
			{
				if (!isFinished || !PopupManager.instance.isPopup)
				{
					ControlGameObject(direction);					
				}
				break;
			}

		case GamepadAxisControl.ANALOG_LEFT:
			{
				if (state == GamepadPressState.BEGIN && Player.instance.notSleeping)
				{
					SelectControlableGameObject(direction.normalized);
				}
				break;
			}

		case GamepadAxisControl.DPAD:
			{
				if (state == GamepadPressState.BEGIN && Player.instance.notSleeping)
				{
					SelectControlableGameObject(direction.normalized);
				}
				break;
			}

		default:
			break;
		}		
	}

	/// <summary>
	/// Down button: if a player exists and is sleeping, its proxy is selected; otherwise the first
	/// bud found is touched if it is activated. Left triggers the active listener's gamepad action.
	/// Right pauses unless a popup shows or is fading.
	/// </summary>
	private void ProcessButtons(GamepadButtonState state)
	{
		if (PopupManager.instance.isPopup || isUnloading || isFinished)
		{
			return;
		}

		GamepadPressState pressState = state.pressed;
		
		switch(state.control)
		{
		case GamepadButtonControl.BUTTON_DOWN:
			if (pressState == GamepadPressState.BEGIN)
			{
				if (Player.instance != null && !Player.instance.notSleeping)
				{
					Player.instance.controlProxy.OnGamePadSelected();					
				}
				else
				{
					BudObject bud = FindObjectOfType(typeof(BudObject)) as BudObject;
					if (bud != null && bud.objectState == LevelObjectState.ACTIVATED)
					{
						bud.OnTouch();
					}
				}
			}
			break;

		case GamepadButtonControl.BUTTON_LEFT:
			if (pressState == GamepadPressState.BEGIN)
			{
				InputListener activeListener = InputManager.instance.currentActivated;
				if (activeListener != null)
				{
					activeListener.OnGamepadAction();
				}
			}
			break;

		case GamepadButtonControl.BUTTON_RIGHT:
			if (pressState == GamepadPressState.BEGIN && !PopupManager.instance.isPopup && !PopupManager.instance.isFading)
			{
				GameGUI.instance.OnPause();
			}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// The source point is the active listener's world x and z, or zero when there is none. The
	/// previous listener is deselected even when GetObjectInDirection returns no target, which
	/// leaves nothing selected.
	/// </summary>
	public void SelectControlableGameObject(Vector2 selectionDir)
	{
		if (GameManager.instance != null && Player.instance != null)
		{
			Vector2 sourcePoint = Vector3.zero;
			InputListener activeListener = InputManager.instance.currentActivated;
			if (activeListener != null)
			{
				sourcePoint = new Vector2(activeListener.transform.position.x, activeListener.transform.position.z);
			}

			List<ControlProxy> selectable = GameManager.instance.GetSelectableControlProxiesList();
			ControlProxy target = selectable.GetObjectInDirection(sourcePoint, selectionDir);

			// If some object was before, I must reset his selection.
			if (activeListener != null)
			{
				activeListener.OnGamePadDeSelected();
			}

			if (target != null)
			{
				target.OnGamePadSelected();
			}
		}
	}

	/// <summary>
	/// Only a listener whose exact runtime type is ControlProxy is driven; a subclass fails the
	/// GetType comparison. Driving counts as activity for the controls reminder.
	/// </summary>
	public void ControlGameObject(Vector2 direction)
	{
		InputListener activeListener = InputManager.instance.currentActivated;
		if (activeListener != null)
		{
			if (activeListener.GetType() == typeof(ControlProxy))
			{
				((ControlProxy)activeListener).ControlByGamepad(direction);
				ResetRemindTimer();
			}
		}
	}
	#endregion
	
	#region Private.
	private void ShowTitle()
	{
		levelTitle.gameObject.SetActive(true);
	}

	private void HideTitle()
	{
		levelTitle.gameObject.SetActive(false);
	}

	/// <summary>
	/// The launch count is the saved count plus one and is saved back, so the first start of a
	/// level logs 1.
	/// </summary>
	private void LateConfigure()
	{
		SoundManager.PlaySound(this, "LevelStart");

		_launchAmount = SaveManager.GetLevelLaunchAmount(PlayerProfile.currentLevel) + 1;
		SaveManager.SaveLevelLaunchAmount(PlayerProfile.currentLevel, _launchAmount);

		string currentLevel = ValuesConverter.LevelName(PlayerProfile.currentLevel.Key + 1,PlayerProfile.currentLevel.Value + 1);
		AnalyticsManager.LogLevelStart(currentLevel, _launchAmount);

	}
	#endregion

	#region Coroutines.
	/// <summary>
	/// Scene names use one-based world and level numbers. After progress reaches 1, one more frame
	/// passes before the fade starts and the launch is logged.
	/// </summary>
	IEnumerator LoadLevel()
	{
		int world = PlayerProfile.currentLevel.Key + 1;
		int level = PlayerProfile.currentLevel.Value + 1;
		AsyncOperation levelLoadOp = Application.LoadLevelAdditiveAsync(ValuesConverter.LevelName(world, level));
		
		while (levelLoadOp.progress < 1f)
		{
			yield return null;
		}
		
		yield return null;
		
		StartCoroutine(FadeUp());
		LateConfigure();
	}

	/// <summary>
	/// Alpha falls by FADE_SPEED per second, so the fade lasts about 1 s. At zero the fade quad is
	/// hidden, input is re-enabled, the title is hidden 1.5 s later and the timers start.
	/// </summary>
	IEnumerator FadeUp()
	{
		yield return new WaitForEndOfFrame();

		float alpha = 1f;
		while(true)
		{
			if (alpha > 0f)
			{
				fadeRenderer.material.SetColor("_Color", new Color(0f, 0f, 0f, alpha));
				yield return null;
			}
			else
			{
				fadeRenderer.gameObject.SetActive(false);
				InputManager.instance.SetEnable(true);
				Invoke("HideTitle", 1.5f);
				StartCount();
				yield break;
			}
			alpha -= Time.deltaTime * FADE_SPEED;
		}
	}

	/// <summary>
	/// Alpha rises to 1 over about 1 s before the scene loads. isUnloading is never cleared here.
	/// </summary>
	IEnumerator FadeDown(SceneType scene)
	{
		isUnloading = true;
		fadeRenderer.gameObject.SetActive(true);
		
		float alpha = 0f;
		while(true)
		{
			if (alpha < 1f)
			{
				fadeRenderer.material.SetColor("_Color", new Color(0f, 0f, 0f, alpha));
				yield return null;
			}
			else
			{
				SceneLoader.LoadScene(scene);
				yield break;
			}
			
			alpha += Time.deltaTime * FADE_SPEED;
		}
	}
	#endregion
}
