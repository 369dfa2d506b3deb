/*
 * Controls one level tile on the main-menu map: it shows the model for its state, its name and up
 * to three star items, and it turns a finished tap or a gamepad confirm into loading its level.
 * onTouchBegan only records that a touch started on this item. TouchEndedHandler, which listens to
 * the global InputManager, acts only if that touch did not move. All items share one static
 * selector object: it is created on first use and moved onto whichever item is selected, and
 * selecting an item also writes its level id into MainMenuManager.
 */
using UnityEngine;

public class MainMenuLevelItem : InputListener
{
	private const int MAX_STAR_COUNT = 3; 
	/// <summary>
	/// One selector shared by all items, created lazily and re-parented to the parent of whichever
	/// item uses it.
	/// </summary>
	public static GameObject  selector;
	
	public GameObject starItemPrefab;
	public TextMesh textMesh;
	public GameObject levelInfo;
	public GameObject[] stateModels;
	public Animation anim;
	
	private LevelState _levelState;
	private int _worldId;
	private int _levelId;
	private bool _isTouched;
	private int _stars = 0;
	
	public LevelState levelState
	{
		get { return _levelState; }
	}
	
	void Awake()
	{
		SingleScript<InputManager>.instance.TouchEnded_Event += TouchEndedHandler;
	}
	
	public void SetLevelNameGUI(string name)
	{
		textMesh.text = name;
	}
	
	public void SetLevelState(LevelState state, int world, int level)
    {
		_levelState = state;
		_worldId = world;
		_levelId = level;	
		
		
		
		// stateModels is indexed by the enum value, so it needs one entry per LevelState in enum
		// order; models for other states are not switched off here.
		stateModels[(int)state].SetActive(true);
		
		
		if(state == LevelState.OPENED) 
		{			
			anim.Play();
		}     
    }
	
	private void LoadSelector()
	{
		if(selector == null)
		{
			selector = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/LevelItemSelector", typeof(GameObject)), transform.position, Quaternion.Euler(0, -90, -90));
		}
		
		selector.transform.position = transform.position;
		
		selector.transform.parent = transform.parent;
		
		SetSelectorVisible(false);
	}
	
	public void SetSelectorVisible(bool visible)
	{
		if(selector == null)
		{
			LoadSelector();
		}		
		selector.SetActive(visible);
		
	    if(visible) 
			selector.transform.position = this.transform.position;
	}	
	
	public void OnSelected()
	{
		SetSelectorVisible(true);
		SingleScript<MainMenuManager>.instance.selectedLevelNum = _levelId;	
	}
	
	public void OnDeselected()
	{
		SetSelectorVisible(false);
	}
	
	public void SetStarsCount(int count)
	{
		//insert stars to cube levelitem
		 if(count >= 0 && count <= MAX_STAR_COUNT && _stars != count)
		 {
			// Reached only for a count in 0..MAX_STAR_COUNT that differs from the stored one, so a
			// first call with 0 does nothing. Going from 3 to 1 keeps star 1 and empties anchors 2
			// and 3.
			_stars = count;
			
			Transform root = this.transform.parent;
			
			for(int star = 0; star < MAX_STAR_COUNT; star++)
			{
				// Anchors are siblings of this item, named after the parent; a parent called "L05"
				// gives "L05_S01" to "L05_S03".
				string anchorName = root.name + "_S" + (star + 1).ToString("00");
				
				Transform starRoot = root.FindChild(anchorName);
				
				if(starRoot != null)
				{
					if(star < count)
					{
						// Holds at most one star per anchor; an anchor that already has a child is
						// left alone.
						if(starRoot.childCount == 0)
						{
							GameObject go = GameObject.Instantiate(starItemPrefab, starRoot.position, starRoot.localRotation) as GameObject;
							go.name = starRoot.name + "_StarItem";
							go.transform.parent = starRoot;
						}
					}
					else
					{
						if(starRoot.childCount != 0)
						{							
							Transform child = starRoot.GetChild(0);
							// Unity's Destroy takes effect at the end of the frame, so childCount
							// stays nonzero until then.
							Destroy(child.gameObject);
						}
					}
				}
				else
				{
					Debug.LogError("Can't fing star root");
				}
 			}
		} 
	}
	
	public int GetStarsCount()
	{
		return _stars;
	}
	
	protected override void onTouchBegan(iPhoneTouch t, RaycastHit hitInfo, bool isReallyTouched = true)
	{
		_isTouched = isReallyTouched;
	}
	
	private void TouchEndedHandler(iPhoneTouch t)
	{
		if(_isTouched )
		{
			if(!SingleScript<CameraController>.instance.loadingForbidden )
			{
				if(!SingleScript<InputManager>.instance.hasMoved) 
				{
					OnLevelItemPressed();
				}
			}
		}
		// Cleared after every release, so a later release fires only if a new touch began on this
		// item.
		_isTouched = false;
	}
	
	private void ChooseLevelStuff()
	{						
			SingleScript<MenuGUI>.instance.Hide();
            SingleScript<InputManager>.instance.SetEnable(false);
            SingleScript<CameraController>.instance.UnloadWithFade(SceneType.LEVEL);
            SoundManager.PlaySound(this, "LevelSel");
            SoundManager.StopMusic("Epic", true);   
	}
	    	
	private void OnLevelItemPressed()
   	{		
	       // A closed level in an available world does nothing, while a world that is not
	       // available shows the unlock popup whatever the level's state.
	       if(PlayerProfile.IsWorldAvailable(_worldId))
		   {
				if(_levelState != LevelState.CLOSED)
				{
	       			NonScriptableSingleton<PlayerProfile>.instance.SetCurrentLevel(_worldId, _levelId);
					ChooseLevelStuff();
				}
			}
			else
			{
				NonScriptableSingleton<PopupManager>.instance.ShowPopup(PopupTypes.UNLOCK);
			}      
   	}
	
	
	public void LaunchLevelByGamePad()
	{
		// The gamepad does not launch while a touch on this item is still pending.
		if(!_isTouched )
		{
			if(!SingleScript<CameraController>.instance.loadingForbidden)
			{
				OnLevelItemPressed();
			}
		}
	}
}
