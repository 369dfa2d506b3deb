using UnityEngine;
using System;

/// <summary>
/// The boot, Preloader, CSOpening and MenuScene scenes and the menu prefabs, as blank placeholders.
/// Scene objects awake in creation order: the main camera comes first (Camera.main is the first camera),
/// then the singletons that the others reach in Awake.
/// </summary>
public static class Scenes
{
	#region Public.
	/// <summary>
	/// Height and half height (orthographic size) of the popup camera: one world unit is one pixel on a 720 high screen.
	/// </summary>
	public const float GUI_CAMERA_HEIGHT = 1000f;
	public const float GUI_CAMERA_SIZE = 360f;

	public static void Register()
	{
		EngineHost.RegisterScene("Boot", Boot);
		EngineHost.RegisterScene("Preloader", Preloader);
		EngineHost.RegisterScene("CSOpening", Opening);
		EngineHost.RegisterScene("MenuScene", Menu);

		foreach (string path in new string[] { "Prefabs/MenuLow/", "Prefabs/MenuNorm/" })
		{
			for (int i = 0; i < PlayerProfile.WORLDS_AMOUNT; i++)
			{
				string name = "w_" + i;
				EngineHost.RegisterPrefab(path + name, () => World(name, path));
			}
			EngineHost.RegisterPrefab(path + "sky", () => Model("sky"));
			EngineHost.RegisterPrefab(path + "stars", Stars);
			EngineHost.RegisterPrefab(path + "level", Level);
		}
		EngineHost.RegisterPrefab("Prefabs/LevelItemSelector", () => Model("LevelItemSelector"));
		EngineHost.RegisterPrefab("Prefabs/Fly", () => Model("Fly"));
		EngineHost.RegisterPrefab("Prefabs/GamepadHints/CutsceneMenu", () => Hint("CutsceneMenu", "hint.action"));
		// Prefabs held by fields only (no code loads them by path).
		EngineHost.RegisterPrefab("Prefabs/MenuStar", () => Model("StarItem"));
		EngineHost.RegisterPrefab("Prefabs/CSOpenLevelItem", OpeningLevelItem);
	}

	/// <summary>
	/// The popup camera: above the popups (PopupManager puts them at y 400 and up, laid out in x/z), looking
	/// straight down, orthographic, screen (640 + x, 360 + z) on a 1280x720 screen.
	/// </summary>
	public static Camera GuiCamera()
	{
		Camera cam = Blank.Camera("GUICamera", null, new Vector3(0, GUI_CAMERA_HEIGHT, 0), new Vector3(90, 0, 0));
		cam.orthographic = true;
		cam.orthographicSize = GUI_CAMERA_SIZE;
		cam.farClipPlane = 2000f;
		return cam;
	}

	/// <summary>
	/// The input singletons every playable scene has.
	/// </summary>
	public static void InputObjects()
	{
		Blank.Object("InputManager").AddComponent<InputManager>();
		Blank.Object("GamepadController").AddComponent<GamepadController>();
	}
	#endregion

	#region Scenes.
	/// <summary>
	/// Boot: LoadNext with its hidden splash.
	/// </summary>
	private static void Boot()
	{
		Camera cam = Blank.Camera("Main Camera", null, Vector3.zero, Vector3.zero);
		MeshRenderer splash = Blank.Renderer(Blank.Object("Splash", cam.transform, 0, 0, 5));
		splash.enabled = false;
		Blank.Object("LoadNext").AddComponent<LoadNext>().renderer = splash;
	}

	/// <summary>
	/// Preloader: logo, fade and the hidden loading plane with its text; AchievementsManager keeps itself.
	/// </summary>
	private static void Preloader()
	{
		Camera cam = Blank.Camera("Main Camera", null, Vector3.zero, Vector3.zero);
		Blank.Object("AchievementsManager").AddComponent<AchievementsManager>();
		Preloader p = Blank.Object("Preloader").AddComponent<Preloader>();
		p.logoRenderer = Blank.Renderer(Blank.Object("Logo", cam.transform, 0, 0, 5));
		p.fadeRenderer = Blank.Renderer(Blank.Object("Fade", cam.transform, 0, 0, 1));
		p.loadingPlane = Model("LoadingPlane", cam.transform, 0, 4);
		p.loadingText = Blank.Text("LoadingText", p.loadingPlane.transform);
		p.loadingPlane.SetActive(false);
	}

	/// <summary>
	/// CSOpening: the cutscene camera looking at world 1; the cutscene object holds the camera clip (its end
	/// reaches CSOpenCutscene.OnAnimEnded) and the disabled collider in front of the camera that takes the tap.
	/// </summary>
	private static void Opening()
	{
		Camera cam = Blank.Camera("Main Camera", null, new Vector3(0, 60, 1133), new Vector3(0, 180, 0));
		GuiCamera();
		InputObjects();

		GameObject go = Blank.Object("CSOpenCutscene", null, 0, 0, 900);
		BoxCollider box = Blank.Collider(go, 4000, 4000, 1);
		box.enabled = false;
		Blank.Clips(go, "Take 001", 23f);
		AnimationProxy move = go.AddComponent<AnimationProxy>();
		CSOpenCutscene cs = go.AddComponent<CSOpenCutscene>();
		cs.cam = cam.gameObject;
		cs.cameraMove = move;
		cs.boxCollider = box;
		cs.lookPoint = Blank.Object("LookPoint").transform;
		cs.vzryv = Blank.Object("Vzryv").AddComponent<ParticleSystem>();
		cs.fadeRenderer = Blank.Renderer(Blank.Object("Fade", cam.transform, 0, 0, 1));
		cs.farFadeRenderer = Blank.Renderer(Blank.Object("FarFade", null, 0, 0, -5000));
		cs.levelItemPrefab = (GameObject)Resources.Load("Prefabs/CSOpenLevelItem");
		cs.tutor = Model("Tutor", cam.transform, -3, 10);
		cs.tutor.SetActive(false);
	}

	/// <summary>
	/// MenuScene: the map camera (CameraController) with its label camera child "Camera", which carries the
	/// hidden MenuGUI buttons in front of it.
	/// </summary>
	private static void Menu()
	{
		Camera cam = Blank.Camera("Main Camera", null, new Vector3(0, 0, CameraController.Z_POS_REMOTENESS), new Vector3(0, 180, 0));
		Camera label = Blank.Camera("Camera", cam.transform, cam.transform.position, cam.transform.eulerAngles);
		GuiCamera();
		InputObjects();

		CameraController cc = cam.gameObject.AddComponent<CameraController>();
		cc.fadeRenderer = Blank.Renderer(Blank.Object("Fade", cam.transform, 0, 0, 1));
		cc.fadeRendererSky = Blank.Renderer(Blank.Object("SkyFade", cam.transform, 0, 0, 900));
		cc.labelCamera = label.gameObject;

		MenuGUI gui = Blank.Object("MenuGUI", label.transform).AddComponent<MenuGUI>();
		gui.backButton = MenuButton("BackButton", gui, "OnBack", -17, 9);
		gui.prevButton = MenuButton("PrevButton", gui, "OnPrev", -17, 0);
		gui.nextButton = MenuButton("NextButton", gui, "OnNext", 17, 0);
		gui.gamepadHintLevels = Hint("HintLevels", "hint.select", "hint.move", "hint.back");
		gui.gamepadHintWorlds = Hint("HintWorlds", "hint.select", "hint.move", "hint.back");
		foreach (GameObject hint in new GameObject[] { gui.gamepadHintLevels, gui.gamepadHintWorlds })
		{
			hint.transform.parent = gui.transform;
			hint.transform.localPosition = new Vector3(0, -10, 20);
			hint.SetActive(false);
		}

		Blank.Object("CSCompleteWorld").AddComponent<CSCompleteWorld>();
		Blank.Object("MainMenuManager").AddComponent<MainMenuManager>();
	}
	#endregion

	#region Prefabs.
	/// <summary>
	/// A world: root collider (thin, behind the level items), "Model/Levels" with 25 roots "L1".."L25" in a
	/// 5x5 snake from the screen's lower left (the map camera looks along -z, so screen right is world -x),
	/// each with star anchors; sun, quality presets and the faded scenery.
	/// </summary>
	private static GameObject World(string name, string folder)
	{
		GameObject go = Blank.Object(name);
		Blank.Collider(go, 474, 320, 2);
		MainMenuWorldItem world = go.AddComponent<MainMenuWorldItem>();
		Transform model = Blank.Object("Model", go.transform).transform;
		world.modelTransfom = model;

		Transform levels = Blank.Object("Levels", model).transform;
		for (int n = 0; n < PlayerProfile.LEVEL_PER_WORLD_AMOUNT; n++)
		{
			int row = n / 5;
			int col = row % 2 == 0 ? n % 5 : 4 - n % 5;
			Transform root = Blank.Object("L" + (n + 1), levels, 160 - 80 * col, -120 + 60 * row, 0).transform;
			for (int s = 1; s <= 3; s++)
				Blank.Object(root.name + "_S0" + s, root, 30 - 15 * s, 22, 0);
		}

		world.mainSun = Model("Sun", model, 250, -300);
		world.qHelper = Blank.Object("Quality", model).AddComponent<QualityHelper>();
		// The preset is named after the prefab folder (MenuLow or MenuNorm), so the quality in use shows.
		world.qHelper.enabledPreset = Blank.Object(folder.Replace("Prefabs/", "").TrimEnd('/'), world.qHelper.transform).transform;
		Blank.Object("Dark", world.qHelper.enabledPreset);
		Blank.Object("Light", world.qHelper.enabledPreset);
		world.fadeRenderrer = new MeshRenderer[] { Blank.Renderer(Blank.Object("Stuff", model, 0, 0, -50)) };
		return go;
	}

	/// <summary>
	/// A level item: collider in front of the world's, a model per LevelState (CLOSED, OPENED, COMPLETED),
	/// its default clip, the number under levelInfo.
	/// </summary>
	private static GameObject Level()
	{
		GameObject go = Blank.Object("level");
		Blank.Collider(go, 40, 40, 20);
		MainMenuLevelItem item = go.AddComponent<MainMenuLevelItem>();
		string[] states = Enum.GetNames(typeof(LevelState));
		item.stateModels = new GameObject[states.Length];
		for (int i = 0; i < states.Length; i++)
		{
			item.stateModels[i] = Model(states[i], go.transform);
			item.stateModels[i].SetActive(false);
		}
		item.anim = Blank.Clips(go, "idle", 1f);
		item.starItemPrefab = (GameObject)Resources.Load("Prefabs/MenuStar");
		item.levelInfo = Blank.Object("LevelInfo", go.transform, 0, -25, 0);
		item.textMesh = Blank.Text("Number", item.levelInfo.transform);
		return go;
	}

	/// <summary>
	/// Stars: a renderer with a hidden first child, the comets.
	/// </summary>
	private static GameObject Stars()
	{
		GameObject go = Model("stars");
		Model("Comets", go.transform).SetActive(false);
		return go;
	}

	/// <summary>
	/// A bud of the opening: both models and the "close"/"pulse" clips played by its AnimationProxy.
	/// </summary>
	private static GameObject OpeningLevelItem()
	{
		GameObject go = Blank.Object("CSLevelItem");
		CSOpenHelper helper = go.AddComponent<CSOpenHelper>();
		helper.ModelCS = Model("ModelCS", go.transform);
		helper.ModelMain = Model("ModelMain", go.transform);
		helper.ModelMain.SetActive(false);
		// The last bud pulses on until the tap.
		Blank.Clips(go, "close", 1f, "pulse", 1f)["pulse"].clip.wrapMode = WrapMode.Loop;
		helper.anim = go.AddComponent<AnimationProxy>();
		return go;
	}
	#endregion

	#region Helpers.
	/// <summary>
	/// An object with a renderer (models, icons, markers).
	/// </summary>
	public static GameObject Model(string name, Transform parent = null, float y = 0, float z = 0)
	{
		GameObject go = Blank.Object(name, parent, 0, y, z);
		Blank.Renderer(go);
		return go;
	}

	/// <summary>
	/// A gamepad hint: HintScript over texts named by their locale keys.
	/// </summary>
	public static GameObject Hint(string name, params string[] keys)
	{
		GameObject go = Blank.Object(name);
		for (int i = 0; i < keys.Length; i++)
			Blank.Text(keys[i], go.transform, 6 * i - 6);
		go.AddComponent<HintScript>();
		return go;
	}

	/// <summary>
	/// A hidden MenuGUI button facing the label camera, 20 units in front of it.
	/// </summary>
	private static GameObject MenuButton(string name, MenuGUI gui, string method, float x, float y)
	{
		PelnevikButton button = Blank.Button<PelnevikButton>(name, gui.transform, gui.gameObject, method);
		button.transform.localPosition = new Vector3(x, y, 20);
		((BoxCollider)button.collider).size = new Vector3(3, 3, 1);
		button.gameObject.SetActive(false);
		return button.gameObject;
	}
	#endregion
}
