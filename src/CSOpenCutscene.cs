/*
 * Runs the opening cutscene. Awake loads the world, sky and star models, puts a level item on each
 * level marker and sets lit light maps. StartCS starts the explosion particles, the camera clip
 * and timed coroutines. These play a sound, swap to the dark presets and light maps, then close
 * level items from index 24 down to 1 before pulsing item 0 and playing a sound. OnAnimEnded turns
 * on input, the collider and gamepad handling. A click or the gamepad down button then stops
 * everything and fades to black with FadeDown, which loads the first level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSOpenCutscene : SingleScript<CSOpenCutscene>
{
    public GameObject cam;
    public bool isPlaying { get; private set; }
    public bool isFinished { get; private set; }
    public ParticleSystem vzryv;

    public GameObject levelItemPrefab;

    public MeshRenderer fadeRenderer;
    public MeshRenderer farFadeRenderer;
    public BoxCollider boxCollider;

    public AnimationProxy cameraMove;

    public Transform lookPoint;

    private MainMenuWorldItem _mmItem;
    /// <summary>
    /// Keys are zero-based indexes parsed from marker names; values are the marker transforms the
    /// level items are placed on.
    /// </summary>
    private Dictionary<int, Transform> _levelItemsRoots = new Dictionary<int, Transform>();
    private GameObject[] _levelItems;
    /// <summary>
    /// Alpha change per second, so a full fade takes about one second.
    /// </summary>
    private const float FADE_SPEED = 1f;
    private const float ZOOM_SPEED = 100f;
    private Texture _t_w1_24;
    private Texture _t_w2_unavail;
    private Transform _levels;
    private MeshRenderer _skyStarsRenderer;
    private GameObject _starParticles;
	public GameObject tutor;


    /// <summary>
    /// Light maps are set to the lit state here; DeferredExplosion swaps them to the dark textures
    /// preloaded below, so both must be loaded before StartCS runs.
    /// </summary>
    private void Awake()
    {
        SoundManager.ClearSounds();
        InitialiseInstance();
        CreateScene();
        fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, 0));
        _levels = new GameObject("Levels1").transform;
        farFadeRenderer.material.SetFloat("_Trans", 0f);
        _skyStarsRenderer.material.SetFloat("_Trans", 0f);
        ResourcesManager.instance.worldMaterials[0].SetTexture("_LightMap", Resources.Load("Textures/Shadows/w1/full") as Texture);
        ResourcesManager.instance.worldMaterials[1].SetTexture("_LightMap", Resources.Load("Textures/Shadows/w2/avail") as Texture);
		
		_t_w1_24 =  Resources.Load("Textures/Shadows/w1/24") as Texture;
		_t_w2_unavail = Resources.Load("Textures/Shadows/w2/unavail") as Texture;
		
		
        CreateWorld();
		
		PopupManager.instance.ShowPopup(PopupTypes.MAIN_MENU, true);
    }
	
	
	private void Start()
	{
		SoundManager.PlayMusic("Epic",false,true);
		
		InputManager.instance.SetEnable(true);
		// The Dark preset starts hidden; DeferredExplosion later shows it and hides Light.
		_mmItem.qHelper.enabledPreset.Find("Dark").gameObject.SetActive(false);
		
		PopupManager.instance.ShowPopup(PopupTypes.GAMEPAD_DISCONNECTION, true);
		
		

	}

	private void Update()
	{
        // Re-aims the camera each frame, so whatever moves it keeps lookPoint in the centre of
        // view.
        cam.transform.LookAt(lookPoint);
	
	}
	
	public void OnGamepadButtonPressed()
	{
		// Acts only once the cutscene has finished and no GameManager instance exists; it then
		// behaves like a click.
		if(isFinished && GameManager.instance == null){
			OnMouseUp();
			GamepadController.GamePadButtonsInput_Event -= GamepadButtonsHandler;
		}
		
	}
	
	
	

	private void OnMouseUp()
	{
		// Input is turned off first so no further click or press reaches this object during the
		// fade.
		InputManager.instance.SetEnable(false);
		GamepadController.GamePadButtonsInput_Event -= GamepadButtonsHandler;
		boxCollider.enabled = false;
		// Stops BudsShut and any pending DeferredRun so they cannot run during the fade; FadeDown
		// is started after this call, so it is not stopped.
		StopAllCoroutines();
		tutor.SetActive(false);
		StartCoroutine(FadeDown());
		SoundManager.StopMusic("Epic",true);
		SoundManager.StopSound(this,"LastBud",true);
	}

    public void StartCS()
    {
		InputManager.instance.SetEnable(false);
        isPlaying = true;
        vzryv.Play();
        // Timeline from this call: the SunOff sound plays at 5.7 s, the dark presets appear at 8
        // s, the first item closes at 9.3 s, and another closes every 0.5 s after that.
        StartCoroutine(BudsShut(9.3f, 0.5f));
        StartCoroutine(DeferredRun(5.7f, DeferredSound));
        StartCoroutine(DeferredRun(8f, DeferredExplosion));
        MoveCam();
    }

    private void CreateScene()
    {
        string path = MainMenuManager.GetPath();

        GameObject worldObj = Instantiate(Resources.Load( path + "w_0" ), Vector3.zero, Quaternion.identity) as GameObject;
        _mmItem = worldObj.GetComponent<MainMenuWorldItem>();

        Instantiate(Resources.Load( path + "w_1" ), new Vector3(-761f, 0f, 0f), Quaternion.identity);
        
        GameObject sky = Instantiate(Resources.Load( path + "sky" ), new Vector3(857f, 121f, -4806f), Quaternion.Euler(270f, 0f, 0f)) as GameObject;
        sky.transform.localScale = Vector3.one * 2.6f;
		
		GameObject stars = Instantiate(Resources.Load( path + "stars" ), new Vector3(3787f, 173f, -15671f), Quaternion.Euler(0f, 341f, 0f)) as GameObject;
        stars.transform.localScale = Vector3.one * 26f;
		// The stars' renderer and first child are kept so DeferredExplosion can fade in the sky
		// and switch on the particles.
		_skyStarsRenderer = stars.renderer as MeshRenderer;
		
		_starParticles = stars.transform.GetChild(0).gameObject;
		

    }

    private void CreateWorld()
    {
        Transform levelsRoot = _mmItem.modelTransfom.Find("Levels");
        foreach (Transform t in levelsRoot)
        {
            // Marker names are one character followed by a one-based number, so a name like "L5"
            // gets index 4. A name with no number after its first character makes int.Parse throw.
            int i = int.Parse(t.name.Remove(0, 1)) - 1;
            // Two markers with the same number make Dictionary.Add throw.
            _levelItemsRoots.Add(i, t);
        }
		
		
		
		

        // The array is sized by child count, so parsed indexes must run from 0 to count − 1 or the
        // assignment below goes out of range.
        _levelItems = new GameObject[levelsRoot.childCount];
        foreach (int i in _levelItemsRoots.Keys)
        {
            _levelItems[i] = Instantiate(levelItemPrefab, _levelItemsRoots[i].position, Quaternion.identity) as GameObject;
            // Each item is named one less than its index, so index 4 is named "3". CSOpenHelper
            // loads its light map by this name in Start, which runs after this rename.
            _levelItems[i].name = (i - 1).ToString();
            _levelItems[i].transform.parent = _levels;
        }
    }

    private void MoveCam()
    {
        cameraMove.playClip("Take 001");
    }

    private void OnAnimEnded()
    {
        boxCollider.enabled = true;
        isPlaying = false;
        isFinished = true;
		InputManager.instance.SetEnable(true);
		
		
		Instantiate(Resources.Load("Prefabs/LevelItemSelector", typeof(GameObject)), new Vector3 (351.3416f, 77.94348f, 52.524f), Quaternion.Euler(0, -90, -90));
		
		// Added only here; OnMouseUp and OnGamepadButtonPressed both remove it.
		GamepadController.GamePadButtonsInput_Event += GamepadButtonsHandler;
		 
		 Instantiate(Resources.Load("Prefabs/GamepadHints/CutsceneMenu"),new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(270, 0, 0));
		

		
    }
	
	private void DeferredSound(){SoundManager.PlaySound("SunOff",false);}
	private void DeferredTutor(){tutor.SetActive(true);}
    private void DeferredExplosion()
    {
		

        _mmItem.qHelper.enabledPreset.Find("Dark").gameObject.SetActive(true);
        _mmItem.qHelper.enabledPreset.Find("Light").gameObject.SetActive(false);
        farFadeRenderer.material.SetFloat("_Trans", 1f);
		_skyStarsRenderer.material.SetFloat("_Trans", 1f);
		_starParticles.SetActive(true);
        ResourcesManager.instance.worldMaterials[0].SetTexture("_LightMap", _t_w1_24);
        ResourcesManager.instance.worldMaterials[1].SetTexture("_LightMap", _t_w2_unavail);
    }
	
	 private void GamepadButtonsHandler(GamepadButtonState state)
    { 
            switch (state.control)
            {
                case GamepadButtonControl.BUTTON_DOWN:
                    // Only the start of a down-button press counts, so holding the button fires
                    // once.
                    if (state.pressed == GamepadPressState.BEGIN)
                    {
						OnGamepadButtonPressed();
                      }
                    break;
                
                default:
                    break;
            }
    }
	
    private IEnumerator DeferredRun(float delay, System.Action func)
    {
        // WaitForSeconds uses scaled time, so the cutscene timeline follows Time.timeScale.
        yield return new WaitForSeconds(delay);
        func();
    }

    private IEnumerator BudsShut(float startTime, float interval)
    {
        yield return new WaitForSeconds(startTime);
        // Starts at index 24, so _levelItems needs at least 25 entries. Items 24 down to 1 close,
        // which takes 24 × 0.5 = 12 s with the interval from StartCS.
        int levelNum = 24;
        while (levelNum > 0)
        {
            _levelItems[levelNum].GetComponent<CSOpenHelper>().anim.playClip("close");
            yield return new WaitForSeconds(interval);
            levelNum--;
        }
        // levelNum is now 0. This waits for item 1, the last to start closing, to finish before
        // item 0 pulses.
        while (_levelItems[levelNum + 1].GetComponent<CSOpenHelper>().anim.isPlaying)
        {
            yield return null;
        }
        _levelItems[levelNum].GetComponent<CSOpenHelper>().anim.playClip("pulse", 2f, AnimPlayMode.FORWARD);
		
		// OnMouseUp stops this sound using the same owner and name.
		SoundManager.PlaySound(this,"LastBud",true);
    }

    private IEnumerator FadeDown()
    {

        fadeRenderer.gameObject.SetActive(true);
        float alpha = 0f;
        while (true)
        {
            // Alpha grows by deltaTime each frame; at 30 frames a second it reaches 1 after about
            // 30 frames.
            if (alpha < 1f)
            {
                fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, alpha));
                yield return null;
            }
            else
            {
                // Sets the colour fully opaque even if alpha overshot 1. It then selects level 0,
                // 0 and loads the level scene, so loading starts only once the screen is black.
                fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, 1f));
				
				PlayerProfile.instance.SetCurrentLevel(0,0);
				SceneLoader.LoadScene(SceneType.LEVEL);
                yield break;
            }
            alpha += Time.deltaTime * FADE_SPEED;
        }
    }

    private IEnumerator FadeUp()
    {
        // Runs FadeDown in reverse: it starts opaque, lowers alpha each frame and hides the fade
        // object once alpha reaches 0 or below.
        float alpha = 1f;

        fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, alpha));

        while (true)
        {
            if (alpha > 0f)
            {
                fadeRenderer.material.SetColor("_Color", new Color(0, 0, 0, alpha));
                yield return null;
            }
            else
            {
                fadeRenderer.gameObject.SetActive(false);
                yield break;
            }
            alpha -= Time.deltaTime * FADE_SPEED;
        }
    }
}
