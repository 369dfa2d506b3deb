/*
 * Builds the main-menu map and drives level selection on it. Awake instantiates the world prefabs
 * and the sky, then LoadProgressFromProfile gives each world its level states and stars from
 * PlayerProfile, picks the current world and level, and sets up the camera; only after that are
 * the gamepad and popup handlers subscribed, and OnDestroy removes them. _curWorldNum and
 * _curSelectedLevelNum hold the shared selection: the bumpers cycle through unlocked levels by
 * index, the d-pad and left stick pick the nearest open level in the pushed direction, and
 * MainMenuLevelItem.OnSelected also writes the selection back through selectedLevelNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuManager : SingleScript<MainMenuManager>
{
	/// <summary>
	/// When true, Awake shows the level-select GUI rather than the main-menu popup; it is set
	/// through EnableMainMenuOnLoad as the inverse of its argument.
	/// </summary>
	public static bool isMainMenuDisabled {
		get;
		private set;
	}
	
	private int _curWorldNum;
	private int _curSelectedLevelNum;	
	/// <summary>
	/// Sized by WORLDS_AMOUNT. The indexer below does no range check.
	/// </summary>
	private MainMenuWorldItem[] _worldItems = new MainMenuWorldItem[PlayerProfile.WORLDS_AMOUNT];
	private MainMenuLevelItem currentSelectedLevelItem;
	
	public MainMenuWorldItem this[int index]
	{
		get{return _worldItems[index];}
	}
	
	//access to current world tiles
	public int currentWorldNum
	{
		get{return _curWorldNum;}
	}
	
	public MainMenuWorldItem currentWorld
	{
		get{return _worldItems[_curWorldNum];}
	}
	
	public MainMenuWorldItem lastWorld
	{
		get{return _worldItems[_worldItems.Length - 1];}
	}
	
	//current level under finder
	public int selectedLevelNum
	{
		get{return _curSelectedLevelNum;}
		set{_curSelectedLevelNum = value;}
	}
	
	/// <summary>
	/// Yields the worlds in index order; C# foreach only needs a public GetEnumerator, so the
	/// manager can be iterated directly.
	/// </summary>
	public IEnumerator GetEnumerator()
	{
		for(int i = 0; i < PlayerProfile.WORLDS_AMOUNT; i++)
		{
			yield return _worldItems[i];
		}
	}
	
	void Awake()
	{
		// The instance must be registered first because LoadProgressFromProfile reaches this
		// object through SingleScript<MainMenuManager>.instance, and CreateScene must fill
		// _worldItems before any progress is applied.
		this.InitialiseInstance();		
		CreateScene();		
		LoadProgressFromProfile();
		
		if(isMainMenuDisabled == true)
		{
			// Right after a world completion, neither the GUI nor the analytics event is triggered
			// here.
			if(CSCompleteWorld.worldCompleted == OpenWorld.NONE)
			{
				SingleScript<MenuGUI>.instance.Show();
				
				// The attribute holds the 1-based world number, so world index 0 logs "1".
				Dictionary<string, string> eventAttribute = 
				new Dictionary<string, string>()
				{
					{"TREE_NAME: ", (SingleScript<MainMenuManager>.instance.currentWorldNum + 1).ToString()}
				
				};
				
				AnalyticsManager.LogEventWithArgs("Go to level select menu", eventAttribute);
			}
		}
		else
		{
			
			NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.MAIN_MENU, false);
		}
		
		SoundManager.PlayMusic("Epic", false, true);
		// These are static events, so they are removed in OnDestroy to stop them calling into a
		// destroyed manager.
		GamepadController.GamePadButtonsInput_Event += GamepadButtonsHandler;
		GamepadController.GamePadAxisInput_Event += GamepadAxisHandler; 
		PopupManager.PopupFirstShownEvent += UpdateSelectorOnPopupHandler;				
		
	}
	
	void Start()
	{	
		
	}
	
	void OnDestroy()
	{
		GamepadController.GamePadButtonsInput_Event -= GamepadButtonsHandler;
		GamepadController.GamePadAxisInput_Event -= GamepadAxisHandler;		
		PopupManager.PopupFirstShownEvent -= UpdateSelectorOnPopupHandler;
	}
	
	public void LoadProgressFromProfile()
	{
		SetProgress();
		
		bool saveSelection = false;
		
		// Returning from the editor selects level 0 of the last available world. With the current
		// world unfinished, the first uncompleted level is selected (3 completed levels give index
		// 3) and marked to be restored. Otherwise the selection is left unchanged.
		if(CSCompleteWorld.worldCompleted == OpenWorld.NONE)
		{
   			if(SceneLoader.prevSceneType == SceneType.EDITOR)
			{
	        	_curSelectedLevelNum = 0;
	        	NonScriptableSingleton<PlayerProfile>.instance.SetCurrentLevel(PlayerProfile.lastAvailWorld, _curSelectedLevelNum);					
			}		
			else if(PlayerProfile.isCurrentWorldCompleted == false)
			{
	        	_curSelectedLevelNum = PlayerProfile.completedLevelsForCurrentWorld.Length;
	        	NonScriptableSingleton<PlayerProfile>.instance.SetCurrentLevel(PlayerProfile.currentLevel.Key, PlayerProfile.completedLevelsForCurrentWorld.Length);	
				saveSelection = true;
			}
			
			// Only the current world keeps its level rings; after a world completion, every
			// world's rings are switched off.
			SetCurrentWorld(PlayerProfile.currentLevel.Key);		
			SwitchWorldLevels();
		}
		else
		{
			SetCurrentWorld(PlayerProfile.currentLevel.Key);		
			SwitchWorldLevels(true);	
		}
		
		if(saveSelection == true) //select current level only if we came back from a level
		{
			// Reads back the level just written to the profile, which is the value from the branch
			// above.
			_curSelectedLevelNum = PlayerProfile.currentLevel.Value;
			// The selector is shown here only when a gamepad is active.
			if(GamepadController.isActive)
			{
				MainMenuLevelItem item = SingleScript<MainMenuManager>.instance.currentWorld[_curSelectedLevelNum];
				item.OnSelected();
			}
			
			SingleScript<CameraController>.instance.SetUp(PlayerProfile.currentLevel.Key, PlayerProfile.currentLevel.Value);
		}
		else
		{
			SingleScript<CameraController>.instance.SetUp(false);	
		}
	}
			
	public void SetCurrentWorld(int index)
	{
		// Only the current world's collider stays enabled, so touches hit only that world.
		// _curWorldNum starts at 0, so the first call disables world 0 before enabling the target.
		_worldItems[_curWorldNum].collider.enabled = false;
		_curWorldNum = index;
		_worldItems[_curWorldNum].collider.enabled = true;
	}
	
	public static void EnableMainMenuOnLoad(bool value)
	{
		isMainMenuDisabled = !value;
	}
	
	public static string GetPath()
	{
		return Platform.hardwareLevel == HardwareLevel.LOW ? "Prefabs/MenuLow/":"Prefabs/MenuNorm/";
	}
	
	
	//create all levels
	private void CreateScene()
	{
		// X offsets of the world prefabs. There must be at least WORLDS_AMOUNT entries or the loop
		// below goes out of range.
		float[] worldOffsetsX = {0, -761.5f, -1497.8f, -2238, -3020};
			

		// World prefabs are loaded as "w_0", "w_1" and so on from this folder, and each root must
		// carry MainMenuWorldItem.
		string path = GetPath();
		
		
		for(int i = 0; i < _worldItems.Length; i++)
		{
			GameObject worldObject = GameObject.Instantiate(Resources.Load(path + "w_" + i)
								, new Vector3(worldOffsetsX[i], 0,0), Quaternion.identity) as GameObject;
			
			 _worldItems[i] = worldObject.GetComponent<MainMenuWorldItem>();
		}
		
		GameObject starsObject;
		
		Object.Instantiate(Resources.Load(path + "sky"), new Vector3(-1130, 121, -3547), Quaternion.Euler(270, 0, 0));
		 starsObject = GameObject.Instantiate(Resources.Load(path  + "stars"), 
					new Vector3(-375, 1586, -18484), Quaternion.identity) as GameObject;
		
		SingleScript<CameraController>.instance.skyStarsRenderer = starsObject.renderer as MeshRenderer;
		// The first child of the stars prefab is handed over as the comets, so that prefab needs
		// at least one child.
		SingleScript<CameraController>.instance.comets = starsObject.transform.GetChild(0).gameObject; 		
	}
	
	//setting the current progress
	private void SetProgress()
	{		
		for(int i = 0; i < PlayerProfile.WORLDS_AMOUNT; i++)
		{
			//configure world items
			_worldItems[i].ConfigureWorld(i);
			// Links the worlds into a chain; the last has no next and the first has no previous.
			_worldItems[i].SetNext(i < PlayerProfile.WORLDS_AMOUNT - 1 ? _worldItems[i + 1] : null);
			_worldItems[i].SetPrev(i > 0 ? _worldItems[i - 1] : null); 
			
			// The profile indexer returns the per-level states of world i; entry j's state and
			// star count go to level item j.
			LevelStates[] states = NonScriptableSingleton<PlayerProfile>.instance[i];
			
			for(int j = 0, count = states.Length; j < count; j++)
			{
				LevelState state = states[j].levelState;
				int stars = states[j].gotStars;
				
				_worldItems[i].SetLevelState(j, state, stars);
			}		
		}
	}		
	                	
	//switch off level item rings
	private void SwitchWorldLevels(bool all = false)
	{
		for(int i = 0; i < PlayerProfile.WORLDS_AMOUNT; i++)
		{
			// With all set, every world is switched off, including the current one.
			if(all || i != _curWorldNum)
			{
				_worldItems[i].SwitchLevelsOff();
			}
		}
	}
	
		
	//invoked when world left adn right buttons are pressed on GamePad
	private void GamepadButtonsHandler(GamepadButtonState state)
	{		
		// Input is ignored while a popup is open or while the camera is changing view or fading.
		if(NonScriptableSingleton<PopupManager>.instance.isPopup)
			return;
		
		if(SingleScript<CameraController>.instance == null)
			return;
		
		if(SingleScript<CameraController>.instance.isViewChanging || 
			SingleScript<CameraController>.instance.isInFadeNow)
			return;
		
		switch(state.control)
		{
		// The left bumper steps backward and the right one steps forward through the unlocked
		// levels.
		case GamepadButtonControl.BUMPER_LEFT:		
			if(state.pressed == GamepadPressState.BEGIN)
			{			
				MoveToNextLevelItem(false);
			}
			break;
			
		case GamepadButtonControl.BUMPER_RIGHT:
			if(state.pressed == GamepadPressState.BEGIN)
			{
				MoveToNextLevelItem(true);
			}			
			break;
			
		case GamepadButtonControl.BUTTON_DOWN:
			if(state.pressed == GamepadPressState.BEGIN)
			{
			    // In world view, confirm zooms into the world; in level view, it launches the
			    // selected level.
			    if(SingleScript<CameraController>.instance.isWorldView)
				{
					ZoomToWorld();
				}
				else
				{
					MainMenuLevelItem levelItem = SingleScript<MainMenuManager>.instance.currentWorld[_curSelectedLevelNum];
					levelItem.LaunchLevelByGamePad();
				}
			}			
			break;
			
		default:
			break;
		}
	}	
	
	//invoked when d-pad and left stick axes moved
	private void GamepadAxisHandler(GamepadAxisState ctrl)
	{
		if(NonScriptableSingleton<PopupManager>.instance.isPopup)
			return;
		
		if(SingleScript<CameraController>.instance == null)
			return;
		
		if(SingleScript<CameraController>.instance.isViewChanging || 
			SingleScript<CameraController>.instance.isInFadeNow)
			return;
			
		Vector2 dir = ctrl.direction;
		GamepadPressState pressState = ctrl.pressed;
		switch(ctrl.control)
		{
			
		// The right stick is deliberately ignored.
		case GamepadAxisControl.ANALOG_RIGHT:
		    break;
			
		case GamepadAxisControl.DPAD:
			if(SingleScript<MainMenuManager>.instance != null && pressState == GamepadPressState.BEGIN)			
					MoveToNextLevelItem(dir);
			break;
			
		case GamepadAxisControl.ANALOG_LEFT:
			if(SingleScript<MainMenuManager>.instance != null && pressState == GamepadPressState.BEGIN)			
				MoveToNextLevelItem(dir);
			break;		
		default:
			break;
			
		}
	}		
	
	private void ZoomToWorld()
	{
		Debug.Log("CurWorld: " + SingleScript<MainMenuManager>.instance.currentWorld.name);
		
		MainMenuLevelItem item;
		
		// The world shown on the map, which can differ from the profile's current one.
		if(PlayerProfile.IsWorldCompleted(currentWorldNum))
		{
			// A completed world selects its last level; otherwise it selects the world's
			// openedLevel.
			item = SingleScript<MainMenuManager>.instance.currentWorld[PlayerProfile.LEVEL_PER_WORLD_AMOUNT - 1];
		}
		else
		{        	
			item = SingleScript<MainMenuManager>.instance.currentWorld[SingleScript<MainMenuManager>.instance.currentWorld.openedLevel];
		}
		
		if(item != null)
		{            		
			SingleScript<CameraController>.instance.ZoomToWorldPos(item.transform.position);
			
			item.OnSelected();
		}   			
	}
	
	//moves camera smoothly to position of next available level, and show selector on it
	public void MoveToNextLevelItem(Vector2 direction)
	{
		if(SingleScript<CameraController>.instance != null && SingleScript<CameraController>.instance.isWorldView == false)
		{
			
			// The index found in openLevelPositions is used both as an index into this list and as the
			// level number. That only matches while every non-closed level comes before all closed
			// ones.
			List<MainMenuLevelItem> levelItems =  new List<MainMenuLevelItem>(SingleScript<MainMenuManager>.instance.currentWorld.levelItems);
		   	
			// Only x and y are kept, so the search runs in the map's XY plane and ignores depth.
			List<Vector2> openLevelPositions = new List<Vector2>();
		   	
			foreach(MainMenuLevelItem item in levelItems)
			{
				if(item.levelState != LevelState.CLOSED)
				{
					openLevelPositions.Add(new Vector2(
								item.transform.position.x,
								item.transform.position.y
						));
				}
			}
		
			MainMenuLevelItem currentItem = SingleScript<MainMenuManager>.instance.currentWorld[_curSelectedLevelNum];
		    Vector2 curPointPos= new Vector2(currentItem.transform.position.x, currentItem.transform.position.y);
			int nextPointID = FindPointAtDirection(openLevelPositions.ToArray(), curPointPos, direction);	
		

			// A result of -1 means no open level lies in that direction, so the selection stays.
			if(nextPointID >= 0 && nextPointID != _curSelectedLevelNum)
			{
				_curSelectedLevelNum = nextPointID;	
				
	        	SingleScript<CameraController>.instance.MoveCameraSmoothToPos(levelItems[nextPointID].transform.position);
				
				levelItems[nextPointID].OnSelected();
			} 
		}	   
	}  	
	
	//called when popup changes
	private void UpdateSelectorOnPopupHandler(bool isPopup)
	{
		GameObject selector = MainMenuLevelItem.selector;
		 
		if(selector != null)
		{
			if(isPopup)
			{
				selector.SetActive(false);
			}
			else
			{
				// After a popup closes, the selector comes back only in level view.
				if(SingleScript<CameraController>.instance.isWorldView == false)
					selector.SetActive(true);
			}
		}
	}
	
	//hide last used selector
	public void HideLevelItemSelector()
	{
    	// OnDeselected hides the shared selector, so any item's call would do; the current one is
    	// used.
    	MainMenuLevelItem levelItem = SingleScript<MainMenuManager>.instance.currentWorld[_curSelectedLevelNum];
    	levelItem.OnDeselected();
	}
	
	//simple variant of new selector looking
	public void MoveToNextLevelItem(bool forward = true)
	{        
	
		if(SingleScript<CameraController>.instance == null)
		   return;
		  
		if(SingleScript<CameraController>.instance.isWorldView == true || SingleScript<CameraController>.instance.isViewChanging == true)
			return;
		
		// 0 completed allows only the first level. n completed (below the cap) allows n+1 levels,
		// e.g. 4 gives 5. A full world allows LEVEL_PER_WORLD_AMOUNT.
		int completedLevelsCount = PlayerProfile.GetCompletedLevelsForWorld(SingleScript<MainMenuManager>.instance.currentWorldNum).Length;
		
		int maxCount = 1; //maximum selection count
		


		if( completedLevelsCount > 0 && completedLevelsCount < PlayerProfile.LEVEL_PER_WORLD_AMOUNT)
		{
			maxCount = completedLevelsCount + 1;
		}
		else if(completedLevelsCount == PlayerProfile.LEVEL_PER_WORLD_AMOUNT)
		{
			maxCount = PlayerProfile.LEVEL_PER_WORLD_AMOUNT;
		}	
		
		
		
		// With no completed levels, only level 0 is selectable, so the bumpers do nothing.
		if(completedLevelsCount > 0)
		{
			
			if(forward)
			{
				if(_curSelectedLevelNum < maxCount - 1)
				{
					_curSelectedLevelNum ++;
				}
				else
				{
					// Wraps around: with maxCount 5, stepping forward from 4 goes to 0, and
					// stepping back from 0 goes to 4.
					_curSelectedLevelNum = 0;
				}
			}
			else
			{
				if(_curSelectedLevelNum > 0)
				{
					_curSelectedLevelNum --;
				}
				else
				{
					_curSelectedLevelNum = maxCount - 1;
				}
			}
			
        	MainMenuLevelItem levelItem = SingleScript<MainMenuManager>.instance.currentWorld[_curSelectedLevelNum];
		    
        	SingleScript<CameraController>.instance.MoveCameraSmoothToPos(levelItem.transform.position);
			
	        levelItem.OnSelected();
		}
	}
	    	
	public void LaunchSelectedLevel()
    {
    }	
	
	//searching next available point to the direction
	public static int FindPointAtDirection(Vector2[] itemsPositions, Vector2 checkOrigin, Vector2 checkDirection)
	{
		// A dot of the unit vectors above 0.5 keeps points within 60 degrees of the direction,
		// since cos 60° is 0.5.
		float minDot = 0.5f;

		// The x component is mirrored before comparing, so input (1,0) searches along (-1,0).
		checkDirection = new Vector2(-checkDirection.x, checkDirection.y);
		
		List<int> candidates = new List<int>();
		
		for(int i = 0; i < itemsPositions.Length; i++)
		{
			Vector2 dir = itemsPositions[i] - checkOrigin;
			

		
			
			// Unity normalizes a near-zero vector to zero, so a point at the origin gets a dot of
			// 0 and the current item never becomes a candidate.
			float dot = Vector2.Dot(dir.normalized, checkDirection.normalized );
			
			if(dot > minDot)		
			{
				candidates.Add(i);
			}
		}
		
			
		int resultPoint = -1;
		// Picks the nearest candidate; points 25000 or more away are never chosen, and ties keep
		// the lower index.
		float minDistance = 25000;
		
		foreach(int index in candidates)
		{
			float curDistance = Vector2.Distance(checkOrigin, itemsPositions[index]);
			if (curDistance < minDistance)
			{
				minDistance = curDistance;
				resultPoint = index;
			}
		}
		
		return resultPoint;
	}
} 
