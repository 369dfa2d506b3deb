/*
 * Builds one menu world from its model. ConfigureWorld stores the world number, collects the child
 * transforms under "Levels", and instantiates a level item on each one. Unlocked levels whose fly
 * is not yet harvested also get a fly. It then picks the sun and lighting preset from whether the
 * world is full. Neighbouring worlds are linked through SetNext and SetPrev. ConfigureWorld must
 * run before SetLevelState or SwitchLevelsOn/Off, because those index the items that CreateLevels
 * creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuWorldItem : CustomBehaviour
{
	public Transform modelTransfom;
	private MainMenuLevelItem[] _levelItems;
	private List<Transform> _levelItemsRoots = new List<Transform>();
	public GameObject mainSun;

	public QualityHelper qHelper;

	public GameObject disObject;

	public MeshRenderer[] fadeRenderrer;

	public MainMenuLevelItem this[int index]
	{
		get { return _levelItems[index]; }
	}

	public MainMenuLevelItem[] levelItems
	{
		get { return _levelItems; }
	}

	public int number {get; private set; }

	public MainMenuWorldItem next { get; private set; }

	public MainMenuWorldItem prev { get; private set; }

	public int openedLevel { get; private set; }


	public CameraBounds bounds { get; private set; }

	/// <summary>
	/// Keeps the world's x and takes y and z from the camera's far-view constants.
	/// </summary>
	public Vector3 remoteness {
    get { return new Vector3(transform.position.x, CameraController.Y_POS_REMOTENESS, CameraController.Z_POS_REMOTENESS); }
  }
  public Vector3 proximity {
    get { return new Vector3(transform.position.x, 0f, CameraController.Z_POS_ZOOM_MAX); }
  }

	void Awake()
	{
		// Left is the larger x. For a world at x = 1000, left is 1237 and right is 763. The
		// vertical limits are fixed and do not depend on the world's position.
		bounds = new CameraBounds
		{
			left = transform.position.x + 237,
			right = transform.position.x - 237,
			top = 170,
			bottom = -150
		};
	}

	public void SetNext(MainMenuWorldItem nextWorld)
	{
		next = nextWorld;
	}

	public void SetPrev(MainMenuWorldItem prevWorld )
	{
		prev = prevWorld;
	}

	private void ParseWorld()
	{
		// Each direct child of "Levels" becomes a root, in hierarchy order. Roots are appended, so
		// a second call would duplicate them.
		var levels = modelTransfom.FindChild("Levels");
		foreach (Transform level in levels)
		{
			_levelItemsRoots.Add(level);
		}

	}

	private void CreateLevels()
	{
		// There must be at least this many roots, otherwise _levelItemsRoots[i] throws.
		_levelItems = new MainMenuLevelItem[PlayerProfile.LEVEL_PER_WORLD_AMOUNT];

		string path = MainMenuManager.GetPath();

		for (int i = 0; i < PlayerProfile.LEVEL_PER_WORLD_AMOUNT; i++)
		{
			var itemName = "LevelItem_" + (i + 1);
			var pos = _levelItemsRoots[i].position;

			var item = Instantiate(Resources.Load(path + "level"), pos, Quaternion.identity) as GameObject;
			_levelItems[i] = item.GetComponent<MainMenuLevelItem>();
			// Names are 1-based, so i = 0 gives "LevelItem_1".
			_levelItems[i].name = itemName;
			_levelItems[i].transform.parent = _levelItemsRoots[i];

			// создаем мухл
			if (NonScriptableSingleton<PlayerProfile>.instance[number][i].levelState != LevelState.CLOSED &&
			    NonScriptableSingleton<PlayerProfile>.instance[number][i].flyHarvested == false)
			{
				// The fly is parented to the level item so it moves and is destroyed with it.
				var fly = Instantiate(Resources.Load("Prefabs/Fly"), pos, Quaternion.identity) as GameObject;
				fly.transform.parent = _levelItems[i].transform;
			}
		}
	}

	public void ConfigureWorld(int wNumber)
	{
    // инициализируем номер мира
		number = wNumber;

    // парсим данные из модели
		ParseWorld();

    // создаем экземпляры уровней
		CreateLevels();

		// The sun appears only when the world is full and CSCompleteWorld.worldCompleted is
		// OpenWorld.NONE.
		mainSun.SetActive(PlayerProfile.IsWorldFull(wNumber) && CSCompleteWorld.worldCompleted == OpenWorld.NONE);

		// Exactly one preset is turned off: "Dark" for a full world, "Light" otherwise.
		if (PlayerProfile.IsWorldFull(wNumber))
		{
			qHelper.enabledPreset.Find("Dark").gameObject.SetActive(false);
		}
		else
		{	
			qHelper.enabledPreset.Find("Light").gameObject.SetActive(false);
		}
	}

  // устанавливаем состояние уровня и выбираем открытый
	public void SetLevelState(int levelNum, LevelState state, int starsCount)
	{
		// The null check does not cover an index outside the array, or an array that has not been
		// created yet; both still throw.
		if (_levelItems[levelNum] != null)
		{
      // вызываем у экземпляра установку состояния, номера мира и уровня
      _levelItems[levelNum].SetLevelState(state, number, levelNum);

      // говорим экземпляру уровня сколько у него звезд
      _levelItems[levelNum].SetStarsCount(starsCount);

      // если уровень не заблокирован то устанавливаем ему ГУИ имя
		  if (state != LevelState.CLOSED)
		  {
		    if (state == LevelState.OPENED)
		    {
		      // Each OPENED call overwrites this value, so the last one wins. Opening levels 2
		      // then 5 leaves openedLevel at 5.
		      openedLevel = levelNum;
		    }

		    // The label is 1-based, so level index 0 shows "1".
		    _levelItems[levelNum].SetLevelNameGUI((levelNum + 1).ToString());
		  }
		  else
		  {
		    _levelItems[levelNum].levelInfo.SetActive(false);
		  }
		}
		
	}

	public void SwitchLevelsOn()
	{
		for (int i = 0; i < PlayerProfile.LEVEL_PER_WORLD_AMOUNT; i++)
		{
			// Re-enables only levels that the profile marks as not closed. SwitchLevelsOff
			// disables every level.
			if (NonScriptableSingleton<PlayerProfile>.instance[number][i].levelState != LevelState.CLOSED)
			{
				_levelItems[i].collider.enabled = true;
				_levelItems[i].levelInfo.SetActive(true);
			}
				
		}
	}

	public void SwitchLevelsOff()
	{
		for ( int i = 0; i < PlayerProfile.LEVEL_PER_WORLD_AMOUNT; i++ )
		{
			_levelItems[i].collider.enabled = false;
			_levelItems[i].levelInfo.SetActive(false);
		}
	}

	// управление стаффом-миром
	public void SetStuffFade( float value )
	{
		for ( int i = 0; i < fadeRenderrer.Length; i++ )
		{
			// The change goes to the shared material, so every renderer using it fades too.
			fadeRenderrer[i].sharedMaterial.SetFloat("_Val", value);
		}
	}
}
