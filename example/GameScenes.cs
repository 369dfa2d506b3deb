using UnityEngine;

/// <summary>
/// GameScene (the level host), one blank placeholder level for every level name, and the prefabs they
/// load. Every level is the same, laid on the x/z plane in cells of 40 px (screen x = 640 + 40 * x,
/// screen y = 360 + 40 * z):
///
///   rail mirror (-8,6) on waypoints (-11,6)-(-5,6)-(-2,8.5)         bandit (6,6)
///   star (-6,0)          &lt;-  mirror (0,0)  -&gt;                   bud (6,0)
///   energy (-6,-3)
///                           player (0,-6), beam first along -x      portal (6,-6), teleports to (10,-3)
///
/// Solved with the gamepad: BUTTON_DOWN selects the player; the right stick up turns its beam onto the
/// mirror, which reflects it onto the star; lit, the mirror is selected by the left stick up; the right
/// stick down-right turns its face so the beam goes on to the bud; BUTTON_DOWN on the lit bud wins.
/// </summary>
public static class GameScenes
{
	#region Public.
	public const string SELECTOR = "Prefabs/SelectionProxy";
	public const string TELEPORT_PLACE = "Prefabs/TeleportPlace";
	public const string FIREFLY = "Prefabs/Firefly";

	public static void Register()
	{
		EngineHost.RegisterScene("GameScene", BuildGameScene);
		for (int world = 1; world <= PlayerProfile.WORLDS_AMOUNT; world++)
		{
			for (int level = 1; level <= PlayerProfile.LEVEL_PER_WORLD_AMOUNT; level++)
			{
				EngineHost.RegisterScene(ValuesConverter.LevelName(world, level), BuildLevel);
			}
		}

		EngineHost.RegisterPrefab(SELECTOR, () => Blank.Object("SelectionProxy").AddComponent<SelectionProxy>().gameObject);
		EngineHost.RegisterPrefab(TELEPORT_PLACE, TeleportPlace);
		EngineHost.RegisterPrefab(FIREFLY, Firefly);
		// Prefabs/GamepadHints/CutsceneMenu is the opening's (Scenes).
		foreach (string hint in new string[] { "Level0", "Level1", "Level2" })
		{
			string name = hint;
			EngineHost.RegisterPrefab("Prefabs/GamepadHints/" + name, () => Scenes.Hint(name, "hint.select", "hint.move", "hint.pause"));
		}
		EngineHost.RegisterPrefab("Prefabs/GamepadHints/Teleportation", () => Scenes.Hint("Teleportation", "hint.action"));
		EngineHost.RegisterPrefab("Prefabs/GamepadHints/Discharge", () => Scenes.Hint("Discharge", "hint.action"));
	}
	#endregion

	#region Private.
	// One unit is one pixel: GameScene's only camera is the popup camera (Scenes.GuiCamera, 1000 above,
	// looking down). The popups lie at y 400 and up, the fade at FADE_HEIGHT, the HUD at GUI_HEIGHT, the
	// level at 0; CELL is the spacing of the level's layout.
	private const float FADE_HEIGHT = 300f;
	private const float GUI_HEIGHT = 100f;
	private const float CELL = 40f;
	private const float BODY_SIZE = 40f;
	private const float TOUCH_SIZE = 80f;

	private static void BuildGameScene()
	{
		Scenes.GuiCamera();
		Scenes.InputObjects();

		// GameGUI's Awake destroys the firefly button; the pause button sends it OnPause.
		GameObject guiGo = Blank.Object("GameGUI", null, 0f, GUI_HEIGHT, 0f);
		GameGUI gui = guiGo.AddComponent<GameGUI>();
		PelnevikButton firefly = Blank.Button<PelnevikButton>("FireflyButton", guiGo.transform, guiGo, "OnFireflyUp", 560f, -300f);
		firefly.invokeOnDown = "OnFirefly";
		gui.fireflyButton = firefly.gameObject;
		gui.fireflyButtonCollider = firefly.collider;
		gui.fireflyIcon = Blank.Object("FireflyIcon", guiGo.transform, 560f, 0f, -300f);
		gui.fireflyEnergy = Blank.Text("FireflyEnergy", guiGo.transform, 560f, -250f);
		// The reminder plays only when GameManager finds the player idle.
		gui.fireflyReminder = Blank.Object("FireflyReminder", guiGo.transform, 560f, 0f, -300f).AddComponent<ParticleSystem>();
		gui.fireflyReminder.playOnAwake = false;
		gui.pauseButton = Blank.Button<PelnevikButton>("PauseButton", guiGo.transform, guiGo, "OnPause", 560f, 300f).gameObject;

		GameObject managerGo = Blank.Object("GameManager", null, 0f, FADE_HEIGHT, 0f);
		GameManager manager = managerGo.AddComponent<GameManager>();
		GameObject fade = Blank.Object("Fade", managerGo.transform);
		fade.transform.localScale = new Vector3(1400f, 1f, 800f);
		manager.fadeRenderer = Blank.Renderer(fade);
		manager.levelTitle = Blank.Text("LevelTitle", managerGo.transform, 0f, 300f);

		Blank.Object("LevelDummyHolder").AddComponent<LevelDummyHolder>();
		Blank.Object("SolutionManager").AddComponent<SolutionManager>();
		// Under the firefly icon, where the destroyed button stood: harvested energy flies there.
		Vector3 iconPos = gui.fireflyIcon.transform.position;
		FireflySpawner spawner = Blank.Object("FireflySpawner", null, iconPos.x, GUI_HEIGHT, iconPos.z).AddComponent<FireflySpawner>();
		spawner.fireflyPrefab = (Resources.Load(FIREFLY) as GameObject).GetComponent<FireflyController>();
	}

	/// <summary>
	/// The placeholder level of every world and level; positions in cells.
	/// </summary>
	private static void BuildLevel()
	{
		Transform root = Blank.Object("Level").transform;

		// The Player first: each ControlProxy instantiates Player.instance.selectorPrefab as it wakes,
		// and objects wake in creation order.
		GameObject playerGo = Body("Player", root, 0f, -6f);
		playerGo.transform.rotation = Quaternion.LookRotation(Vector3.left);
		Player player = playerGo.AddComponent<Player>();
		player.selectorPrefab = (Resources.Load(SELECTOR) as GameObject).GetComponent<SelectionProxy>();
		Control(playerGo, ControlType.STATIC);

		// Its face (-forward) starts toward the lower left, so the beam from below goes on to the star.
		GameObject mirrorGo = Body("Mirror", root, 0f, 0f);
		mirrorGo.transform.rotation = Quaternion.LookRotation(new Vector3(1f, 0f, 1f));
		mirrorGo.AddComponent<MirrorObject>();
		// Its ControlProxy is on a child: GameManager lets the gamepad select a STATIC ControlProxy only
		// when no receiver sits on the same object.
		Control(Blank.Object("Handle", mirrorGo.transform), ControlType.STATIC).rotateTarget = mirrorGo.transform;

		Body("Star", root, -6f, 0f).AddComponent<StarObject>();

		// STATIC_USABLE: a tap on the activated bud raises TouchEndedOnActivated_Event.
		GameObject budGo = Body("Bud", root, 6f, 0f);
		budGo.AddComponent<BudObject>();
		Control(budGo, ControlType.STATIC_USABLE);

		// A mirror on rails of two segments.
		WaypointProxy[] waypoints = new WaypointProxy[]
		{
			Blank.Object("Waypoint0", root, -11f * CELL, 0f, 6f * CELL).AddComponent<WaypointProxy>(),
			Blank.Object("Waypoint1", root, -5f * CELL, 0f, 6f * CELL).AddComponent<WaypointProxy>(),
			Blank.Object("Waypoint2", root, -2f * CELL, 0f, 8.5f * CELL).AddComponent<WaypointProxy>()
		};
		GameObject railGo = Body("RailMirror", root, -8f, 6f);
		railGo.transform.rotation = Quaternion.LookRotation(Vector3.back);
		railGo.AddComponent<MirrorObject>();
		ControlProxy rail = Control(railGo, ControlType.MOVING);
		rail.waypoints = waypoints;
		rail.LeftWPIndex = 0;
		rail.RightWPIndex = 1;

		// Teleports between its two points (BUTTON_LEFT when selected).
		GameObject portalGo = Body("Portal", root, 6f, -6f);
		portalGo.AddComponent<PortalObject>();
		Control(portalGo, ControlType.TELEPORTATION).TelepotrPoint = new ControlProxy.TransformPair[]
		{
			Point(6f, -6f),
			Point(10f, -3f)
		};

		// The collider is the one the beam hits; OnActivateFirst turns it off.
		GameObject energyGo = Blank.Object("Energy", root, -6f * CELL, 0f, -3f * CELL);
		EnergyObject energy = energyGo.AddComponent<EnergyObject>();
		energy.rayCastCollider = Blank.Collider(energyGo, BODY_SIZE, BODY_SIZE, BODY_SIZE);
		energy.particles = Blank.Object("Particles", energyGo.transform).AddComponent<ParticleSystem>();
		energy.animProxy = Model(energyGo.transform, "born", 1f, "idle", 1f);
		energy.moveParticles = Blank.Object("MoveParticles", energyGo.transform);
		energy.moveParticles.SetActive(false);

		GameObject banditGo = Blank.Object("Bandit", root, 6f * CELL, 0f, 6f * CELL);
		Blank.Collider(banditGo, BODY_SIZE, BODY_SIZE, BODY_SIZE);
		BanditController bandit = banditGo.AddComponent<BanditController>();
		bandit.animProxy = Model(banditGo.transform, "idle", 1f, "hide", 1f);
	}

	/// <summary>
	/// A blank object of the level at cell (x, z), with a renderer and the collider the beam hits.
	/// </summary>
	private static GameObject Body(string name, Transform root, float x, float z)
	{
		GameObject go = Blank.Object(name, root, x * CELL, 0f, z * CELL);
		Blank.Renderer(go);
		Blank.Collider(go, BODY_SIZE, BODY_SIZE, BODY_SIZE);
		return go;
	}

	/// <summary>
	/// A ControlProxy with the "TouchCollider" child it opens when its owner is activated.
	/// </summary>
	private static ControlProxy Control(GameObject go, ControlType caps)
	{
		Blank.Collider(Blank.Object("TouchCollider", go.transform), TOUCH_SIZE, TOUCH_SIZE, TOUCH_SIZE);
		ControlProxy proxy = go.AddComponent<ControlProxy>();
		proxy.controlCaps = caps;
		return proxy;
	}

	private static ControlProxy.TransformPair Point(float x, float z)
	{
		ControlProxy.TransformPair pair = new ControlProxy.TransformPair();
		pair.Point = new Vector3(x * CELL, 0f, z * CELL);
		return pair;
	}

	/// <summary>
	/// A "Model" child with the AnimationProxy and clips (name, length pairs).
	/// </summary>
	private static AnimationProxy Model(Transform parent, params object[] clips)
	{
		GameObject model = Scenes.Model("Model", parent);
		Blank.Clips(model, clips);
		return model.AddComponent<AnimationProxy>();
	}

	/// <summary>
	/// The marker ControlProxy spawns at each teleport point; it gets its RenderProxy and HaloProxy then.
	/// </summary>
	private static GameObject TeleportPlace()
	{
		GameObject go = Blank.Object("TeleportPlace");
		Model(go.transform);
		return go;
	}

	/// <summary>
	/// The firefly FireflySpawner brings out (no button does: GameGUI destroys the firefly button); it has no
	/// zone to be sent back from.
	/// </summary>
	private static GameObject Firefly()
	{
		GameObject go = Blank.Object("Firefly");
		go.AddComponent<HaloProxy>();
		FireflyController firefly = go.AddComponent<FireflyController>();
		firefly.haloProxyParams = new HaloProxyParams() { activationTime = 0.5f, initialSize = 1f };
		firefly.touchCollider = Blank.Collider(go, TOUCH_SIZE, TOUCH_SIZE, TOUCH_SIZE);
		firefly.ghostPlane = Blank.Object("GhostPlane", go.transform).transform;
		firefly.selectionParticles = Blank.Object("SelectionParticles", go.transform).AddComponent<ParticleSystem>();
		firefly.diedParticles = Blank.Object("DiedParticles", go.transform).AddComponent<ParticleSystem>();
		firefly.modelGo = Scenes.Model("Model", go.transform);
		firefly.energyLabel = Blank.Text("EnergyLabel", go.transform);
		firefly.energyLabel.gameObject.SetActive(false);
		return go;
	}
	#endregion
}
