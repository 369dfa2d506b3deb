using System;
using UnityEngine;

/// <summary>
/// Blank placeholder prefabs for every popup (Prefabs/Popups/&lt;PopupTypes name&gt;), the Android buttons the
/// popups add at run time, the achievement list button and the achievement bubble. Each popup: its component
/// on the root, a "PopupRoot" child with the fade renderer, the content under PopupRoot laid out in the x/z
/// plane, buttons whose target is the popup and whose invokeOnUp is the popup's handler.
/// </summary>
public static class Popups
{
	#region Public.

	public const string ACH_BUTTON = "Prefabs/AchievmentButton";
	public const string ACH_BUBBLE = "Prefabs/AchievementBubble";

	public static void Register()
	{
		Reg(PopupTypes.ACHIEVMENT, Achievment);
		Reg(PopupTypes.ACHIEVMENTS, Achievments);
		Reg(PopupTypes.CREDITS, Credits);
		Reg(PopupTypes.EXIT, Exit);
		Reg(PopupTypes.FAIL, Fail);
		Reg(PopupTypes.FIREFLY, Firefly);
		Reg(PopupTypes.GAMEPAD_DISCONNECTION, GamepadDisconnection);
		Reg(PopupTypes.G_PLUS, Google);
		Reg(PopupTypes.LANGUAGE, Language);
		Reg(PopupTypes.LOADING_WHEEL, LoadingWheel);
		Reg(PopupTypes.MAIN_MENU, MainMenu);
		Reg(PopupTypes.PAUSE, Pause);
		Reg(PopupTypes.PROGRESS, Progress);
		Reg(PopupTypes.PROGRESS_INFO, ProgressInfo);
		Reg(PopupTypes.Q_SET, Quality);
		Reg(PopupTypes.RESTORE, Restore);
		Reg(PopupTypes.SETTINGS, Settings);
		Reg(PopupTypes.UNLOCK, Unlock);
		Reg(PopupTypes.WIN, Win);
		Reg(PopupTypes.RATE, Rate);
		Reg(PopupTypes.COMPLETE, Complete);
		Reg(PopupTypes.COMPLETE_GAME, CompleteGame);

		// The code sets their target to the popup that adds them.
		// The code places both Google Play buttons at one point; their faces sit either side of it.
		EngineHost.RegisterPrefab("Android/ach_button", () => AndroidButton("ach_button", "OnAch", -70));
		EngineHost.RegisterPrefab("Android/lb_button", () => AndroidButton("lb_button", "OnLb", 70));
		EngineHost.RegisterPrefab("Android/q_button", () => AndroidButton("q_button", "OnQuality", 0));
		EngineHost.RegisterPrefab(ACH_BUTTON, AchievmentButtonPrefab);
		EngineHost.RegisterPrefab(ACH_BUBBLE, Bubble);
	}

	#endregion

	#region Private.

	private static void Reg(PopupTypes type, Func<GameObject> build)
	{
		EngineHost.RegisterPrefab("Prefabs/Popups/" + type, build);
	}

	/// <summary>
	/// Root with the popup component and its first child "PopupRoot" (fade renderer, parent of the content).
	/// </summary>
	private static T Popup<T>(string name) where T : PopupBase
	{
		GameObject go = Blank.Object(name);
		Blank.Renderer(Blank.Object("PopupRoot", go.transform)).sharedMaterial.SetColor("_Color", new Color(0f, 0f, 0f, 0f));
		return go.AddComponent<T>();
	}

	private static Transform Content(PopupBase p)
	{
		return p.transform.GetChild(0);
	}

	/// <summary>
	/// A button under PopupRoot aimed at the popup; back: pressed by BUTTON_RIGHT.
	/// </summary>
	private static T Btn<T>(PopupBase p, string name, string handler, float x, float z, bool def = false, bool back = false) where T : PelnevikButton
	{
		T b = Blank.Button<T>(name, Content(p), p.gameObject, handler, x, z);
		b.selectedByGamepadBtDefault = def;
		if (back)
			b.gamepadControl = GamepadButtonControl.BUTTON_RIGHT;
		return b;
	}

	private static PelnevikButton Btn(PopupBase p, string name, string handler, float x, float z, bool def = false, bool back = false)
	{
		return Btn<PelnevikButton>(p, name, handler, x, z, def, back);
	}

	/// <summary>
	/// A CheckButton with its check mark and a TextMesh label; its own bodies stand in for the on/off backs.
	/// </summary>
	private static CheckButton Check(PopupBase p, string name, string handler, float x, float z, bool def)
	{
		CheckButton b = Btn<CheckButton>(p, name, handler, x, z, def);
		b.backButtonOn = b.transform.Find("button_body_ON").gameObject;
		b.backButtonOff = b.transform.Find("button_body").gameObject;
		b.checkBox = Scenes.Model("check", b.transform);
		Label(b);
		return b;
	}

	private static TextMesh Txt(PopupBase p, string name, float x, float z)
	{
		return Blank.Text(name, Content(p), x, z);
	}

	private static TextMesh Label(PelnevikButton b)
	{
		return Blank.Text("label", b.transform);
	}

	/// <summary>
	/// The hidden "achievement_icon" (earned, its renderer returned) and "achievement_icon_?" children.
	/// </summary>
	private static MeshRenderer Icons(Transform parent)
	{
		Scenes.Model("achievement_icon_?", parent).SetActive(false);
		GameObject icon = Scenes.Model("achievement_icon", parent);
		icon.SetActive(false);
		return icon.GetComponent<MeshRenderer>();
	}

	/// <summary>
	/// The facebook and twitter buttons the complete popups destroy on build.
	/// </summary>
	private static void Share(PopupBase p)
	{
		Btn(p, "facebook", "OnFacebook", -100, -50);
		Btn(p, "twitter", "OnTwitter", 100, -50);
	}

	private static GameObject Achievment()
	{
		AchievmentPopup p = Popup<AchievmentPopup>("ACHIEVMENT");
		p.achievmentTitle = Txt(p, "title", 0, 150);
		p.achievmentDesc = Txt(p, "desc", 0, 50);
		p.progressText = Txt(p, "progress", 0, 0);
		p.shareText = Txt(p, "share", 0, -50);
		p.achievmentIcon = Blank.Object("icon", Content(p), 0, 0, 100);
		p.mRenderer = Icons(p.achievmentIcon.transform);
		p.facebookButton = Btn(p, "facebook", "OnFacebook", -100, -100).gameObject;
		p.twitterButton = Btn(p, "twitter", "OnTwitter", 100, -100).gameObject;
		Btn(p, "back", "OnBack", 0, -150, def: true, back: true);
		return p.gameObject;
	}

	/// <summary>
	/// The list ("parent") scrolls by GuiScroll down to its end marker "scrollGag"; the code fills it.
	/// </summary>
	private static GameObject Achievments()
	{
		AchievmentsPopup p = Popup<AchievmentsPopup>("ACHIEVMENTS");
		p.buttonPrefab = Resources.Load(ACH_BUTTON);
		p.titleText = Txt(p, "title", 0, 200);
		p.parent = Blank.Object("list", Content(p)).transform;
		p.scrollGag = Blank.Object("scrollGag", p.parent).transform;
		GuiScroll scroll = p.parent.gameObject.AddComponent<GuiScroll>();
		scroll.endGag = p.scrollGag;
		scroll.playOnAwake = false;
		Btn(p, "back", "OnBack", -200, 200, def: true, back: true);
		return p.gameObject;
	}

	/// <summary>
	/// The credits roll scrolls up by itself (GuiScroll) until its end marker reaches z 0.
	/// </summary>
	private static GameObject Credits()
	{
		CreditsPopup p = Popup<CreditsPopup>("CREDITS");
		GameObject roll = Blank.Object("roll", Content(p));
		roll.AddComponent<GuiScroll>().endGag = Blank.Object("end", roll.transform, 0, 0, -300).transform;
		p.ver = Blank.Text("ver", roll.transform, 0, 100);
		Btn(p, "back", "OnBack", 0, -150, def: true, back: true);
		return p.gameObject;
	}

	private static GameObject Exit()
	{
		ExitPopup p = Popup<ExitPopup>("EXIT");
		p.text = Txt(p, "text", 0, 50);
		Btn(p, "ok", "OnOK", 100, -50, def: true);
		Btn(p, "cancel", "OnCancel", -100, -50, back: true);
		return p.gameObject;
	}

	private static GameObject Fail()
	{
		FailPopup p = Popup<FailPopup>("FAIL");
		p.titleText = Txt(p, "title", 0, 50);
		Btn(p, "ok", "OnOK", 0, -50, def: true, back: true);
		return p.gameObject;
	}

	private static GameObject Firefly()
	{
		FireflyPopup p = Popup<FireflyPopup>("FIREFLY");
		p.prices = new TextMesh[4];
		p.loadingWheels = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			PelnevikButton b = Btn(p, "product" + (i + 1), "OnProduct" + (i + 1), i * 100 - 150, 0, def: i == 0);
			p.prices[i] = Label(b);
			p.loadingWheels[i] = Scenes.Model("loading_wheel", b.transform);
		}
		Btn(p, "back", "OnBack", 0, -100, back: true);
		return p.gameObject;
	}

	private static GameObject GamepadDisconnection()
	{
		GamepadDisconnectionPopup p = Popup<GamepadDisconnectionPopup>("GAMEPAD_DISCONNECTION");
		p.FirstText = Txt(p, "first", 0, 100);
		p.SecondText = Txt(p, "second", 0, 50);
		p.ButtonText = Label(Btn(p, "exit", "OnExit", 0, -50, def: true, back: true));
		return p.gameObject;
	}

	private static GameObject Google()
	{
		GooglePopup p = Popup<GooglePopup>("G_PLUS");
		p.text = Txt(p, "text", 0, 50);
		Btn(p, "gplus", "OnGPlus", 100, -50, def: true);
		Btn(p, "back", "OnBack", -100, -50, back: true);
		return p.gameObject;
	}

	/// <summary>
	/// 11 language buttons in two columns (the code destroys 7 to 9); handlers OnLanguage1..11.
	/// </summary>
	private static GameObject Language()
	{
		LanguagePopup p = Popup<LanguagePopup>("LANGUAGE");
		p.LanguageButtons = new GameObject[11];
		for (int i = 0; i < 11; i++)
			p.LanguageButtons[i] = Check(p, "language" + (i + 1), "OnLanguage" + (i + 1), i % 2 == 0 ? -100 : 100, 100 - i / 2 * 50, i == 0).gameObject;
		Btn(p, "back", "OnBack", 100, -150, back: true);
		return p.gameObject;
	}

	private static GameObject LoadingWheel()
	{
		LoadingWheelPopup p = Popup<LoadingWheelPopup>("LOADING_WHEEL");
		Scenes.Model("wheel", Content(p));
		return p.gameObject;
	}

	/// <summary>
	/// After BuildGUI destroys firefly, its counter, facebook, twitter and the developer button and centres
	/// the achievements button, play, achievements and settings stand in one column.
	/// </summary>
	private static GameObject MainMenu()
	{
		MainMenuPopup p = Popup<MainMenuPopup>("MAIN_MENU");
		Btn(p, "play", "OnPlay", 0, 100, def: true);
		p.gameCenterButton = Btn(p, "achievments", "OnGameCenter", 100, 0).gameObject;
		Btn(p, "settings", "OnSettings", 0, -100);
		p.fireflyButton = Btn(p, "firefly", "OnFirefly", -100, 0).gameObject;
		p.counterFF = Txt(p, "counter_ff", -100, 30);
		p.facebookButton = Btn(p, "facebook", "OnFacebook", -100, -100).gameObject;
		p.twitterButton = Btn(p, "twitter", "OnTwitter", 100, -100).gameObject;
		p.elnodorButton = Btn(p, "developer", "OnElnodor", 100, 100).gameObject;
		return p.gameObject;
	}

	private static GameObject Pause()
	{
		PausePopup p = Popup<PausePopup>("PAUSE");
		Btn(p, "resume", "OnResume", 0, 50, def: true, back: true);
		Btn(p, "restart", "OnRestart", -100, -50);
		Btn(p, "menu", "OnMenu", 100, -50);
		return p.gameObject;
	}

	private static GameObject Progress()
	{
		ProgressPopup p = Popup<ProgressPopup>("PROGRESS");
		p.titleText = Txt(p, "title", 0, 100);
		p.messageText = Txt(p, "message", 0, 50);
		Btn(p, "ok", "OnOK", 100, -50);
		Btn(p, "cancel", "OnCancel", -100, -50, def: true, back: true);
		return p.gameObject;
	}

	private static GameObject ProgressInfo()
	{
		ProgressInfoPopup p = Popup<ProgressInfoPopup>("PROGRESS_INFO");
		p.titleText = Txt(p, "title", 0, 100);
		p.messageText = Txt(p, "message", 0, 50);
		Btn(p, "cancel", "OnCancel", 0, -50, def: true, back: true);
		return p.gameObject;
	}

	private static GameObject Quality()
	{
		QualityPopup p = Popup<QualityPopup>("Q_SET");
		p.text = Txt(p, "title", 0, 150);
		p.CheckButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
			p.CheckButtons[i] = Check(p, "quality" + (i + 1), "On" + (i + 1), 0, 100 - i * 50, i == 0).gameObject;
		Btn(p, "back", "OnBack", 0, -100, back: true);
		return p.gameObject;
	}

	private static GameObject Restore()
	{
		RestorePopup p = Popup<RestorePopup>("RESTORE");
		p.titleText = Txt(p, "title", 0, 50);
		Btn(p, "ok", "OnOK", 100, -50, def: true);
		Btn(p, "cancel", "OnCancel", -100, -50, back: true);
		return p.gameObject;
	}

	/// <summary>
	/// Two columns of buttons around the centre (0, 0), where the code adds Android/q_button; "restore" and
	/// the disabled "cloud" button are destroyed on build.
	/// </summary>
	private static GameObject Settings()
	{
		SettingsPopup p = Popup<SettingsPopup>("SETTINGS");
		PelnevikButton sound = Btn(p, "sound", "OnSound", -100, 100, def: true);
		p.soundButtonOn = Scenes.Model("sound_on", sound.transform);
		p.soundButtonOff = Scenes.Model("sound_off", sound.transform);
		PelnevikButton music = Btn(p, "music", "OnMusic", 100, 100);
		p.musicButtonOn = Scenes.Model("music_on", music.transform);
		p.musicButtonOff = Scenes.Model("music_off", music.transform);
		Btn(p, "language", "OnLanguage", -100, 50);
		Btn(p, "achievments", "OnAchievments", 100, 50);
		Btn(p, "credits", "OnCredits", -100, -50);
		p.progressButton = Btn(p, "progress", "OnReset", 100, -50).gameObject;
		Btn(p, "progress_info", "OnProgressInfo", -100, -100);
		Btn(p, "restore", "OnRestore", 100, -100);
		p.disablieds = new GameObject[] { Btn(p, "cloud", string.Empty, 0, 50).gameObject };
		Btn(p, "back", "OnBack", 0, -150, back: true);
		return p.gameObject;
	}

	/// <summary>
	/// Six title lines for the "Unlock&lt;n&gt;" text; "BuyButton" and its label are destroyed on build.
	/// </summary>
	private static GameObject Unlock()
	{
		UnlockWorldPopup p = Popup<UnlockWorldPopup>("UNLOCK");
		p.titleText = new TextMesh[6];
		for (int i = 0; i < p.titleText.Length; i++)
			p.titleText[i] = Txt(p, "line" + (i + 1), 0, 150 - i * 30);
		p.star1 = Scenes.Model("star1", Content(p)).transform;
		p.starsText = Txt(p, "stars", 0, -30);
		p.star2 = Scenes.Model("star2", p.starsText.transform).transform;
		p.buttonText = Label(Btn(p, "BuyButton", "OnPurchase", 100, -100));
		Btn(p, "close", "OnClose", -100, -100, def: true, back: true);
		return p.gameObject;
	}

	/// <summary>
	/// animModel plays "born" then "0".."2" per star, each star with its particle splash.
	/// </summary>
	private static GameObject Win()
	{
		WinPopup p = Popup<WinPopup>("WIN");
		p.firstRowLeft = Txt(p, "first_left", -100, 100);
		p.firstRowRight = Txt(p, "first_right", 100, 100);
		p.firstRowTotal = Txt(p, "first_total", 0, 100);
		p.secondRow = Txt(p, "second", 0, 50);
		p.textRecord = Txt(p, "record", 0, 0);
		p.textRecordBack = Txt(p, "record_back", 0, 0);
		p.rewardLine = Scenes.Model("reward_line", Content(p), 0, 75);
		p.rewardLine.SetActive(false);
		GameObject model = Blank.Object("stars_model", Content(p), 0, 0, 150);
		p.animModel = Blank.Clips(model, "born", 1f, "0", 0.5f, "1", 0.5f, "2", 0.5f);
		p.particles = new ParticleSystem[3];
		for (int i = 0; i < 3; i++)
			p.particles[i] = Blank.Object("splash" + i, model.transform, i * 100 - 100).AddComponent<ParticleSystem>();
		Btn(p, "menu", "OnMenu", -100, -100, back: true);
		Btn(p, "replay", "OnReplay", 0, -100);
		Btn(p, "next", "OnNext", 100, -100, def: true);
		return p.gameObject;
	}

	private static GameObject Rate()
	{
		RatePopup p = Popup<RatePopup>("RATE");
		p.titleLabel = Txt(p, "title", 0, 50);
		p.okLabel = Label(Btn(p, "ok", "OnOk", 100, -50, def: true));
		p.laterLabel = Label(Btn(p, "later", "OnLater", 0, -50, back: true));
		p.cancelLabel = Label(Btn(p, "never", "OnCancel", -100, -50));
		return p.gameObject;
	}

	private static GameObject Complete()
	{
		CompletePopup p = Popup<CompletePopup>("COMPLETE");
		p.titleLabel = Txt(p, "title", 0, 100);
		p.shareLabel = Txt(p, "share", 0, 0);
		Share(p);
		Btn(p, "ok", "OnOK", 0, -100, def: true, back: true);
		return p.gameObject;
	}

	private static GameObject CompleteGame()
	{
		CompleteGamePopup p = Popup<CompleteGamePopup>("COMPLETE_GAME");
		p.titleText = Txt(p, "title", 0, 100);
		p.messageText2 = Txt(p, "message", 0, 50);
		p.shareLabel = Txt(p, "share", 0, 0);
		Share(p);
		Btn(p, "ok", "OnOK", 0, -100, def: true, back: true);
		return p.gameObject;
	}

	/// <summary>
	/// A button the code instantiates turned by (270, 180, 0): its local x and y lie in the popups' x/z plane.
	/// </summary>
	private static GameObject AndroidButton(string name, string handler, float faceX)
	{
		BoxCollider face = (BoxCollider)Blank.Button<PelnevikButton>(name, null, null, handler).collider;
		face.size = new Vector3(60, 30, 1);
		face.center = new Vector3(faceX, 0, 0);
		return face.gameObject;
	}

	/// <summary>
	/// The achievements list tile; Configure sets its target and handler (OnSelect).
	/// </summary>
	private static GameObject AchievmentButtonPrefab()
	{
		AchievmentButton b = Blank.Button<AchievmentButton>("ach_item", null, null, string.Empty);
		// Turned by (270, 180, 0) into the popup's plane, like the Android buttons.
		((BoxCollider)b.collider).size = new Vector3(60, 30, 1);
		Icons(b.transform);
		return b.gameObject;
	}

	/// <summary>
	/// The earned-achievement bubble: Setup sets the icon material's texture and the title, and stretches the
	/// bubble mesh to the title.
	/// </summary>
	private static GameObject Bubble()
	{
		GameObject go = Blank.Object("AchievementBubble");
		AchievmentsGUI gui = go.AddComponent<AchievmentsGUI>();
		gui.bubleMesh = Scenes.Model("bubble", go.transform).GetComponent<MeshFilter>();
		gui.material = Scenes.Model("icon", go.transform).GetComponent<MeshRenderer>().sharedMaterial;
		gui.title = Blank.Text("title", go.transform);
		return go;
	}

	#endregion
}
