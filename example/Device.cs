/*
 * Drives the game without a device through EngineHost. Boot resets the host, registers scene,
 * popup and asset builders, connects the pad and runs one frame of the boot scene. Run captures
 * console output while Execute parses a command, turns it into axis, button or touch state held
 * for some frames, then runs three more frames so the game can react. Show builds a text snapshot
 * from live objects, PopupManager's private popup list (read by reflection) and several game
 * singletons. Press, Tilt, Drag and Pinch each release what they set, so no input carries into the
 * next command.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// The device around the game: boots the engine stand-in, runs frames at 30 fps, turns typed commands into
/// gamepad and touch input and prints what the screen shows.
/// </summary>
public static class Device
{
	#region Public.
	/// <summary>
	/// Every frame advances the engine by this step; Wait, HoldFrames and Drag turn seconds into
	/// frames at the same rate, so 0.5 s becomes 15 frames.
	/// </summary>
	public const float FRAME_TIME = 1f / 30f;
	/// <summary>
	/// The name the connected pad reports.
	/// </summary>
	public const string PAD_NAME = "Gamepad";

	/// <summary>
	/// A clean engine with every scene, prefab and asset registered, the pad connected and the boot scene loaded.
	/// </summary>
	public static void Boot(string prefsFile, string obbFolder)
	{
		EngineHost.Reset();
		EngineHost.prefsFile = prefsFile;
		GooglePlayDownloader.storageFolder = obbFolder;

		// All builders are registered before LoadLevel below, which needs the Boot scene and
		// whatever it loads to be known.
		Scenes.Register();
		Popups.Register();
		GameScenes.Register();
		// Each factory names the new asset after the path it was requested by, so Show can print a
		// texture's path as its name; sounds last one second, music sixty.
		EngineHost.RegisterAssets("Textures/", path => Named(new Texture2D(), path));
		EngineHost.RegisterAssets("Sounds/", path => Named(new AudioClip() { length = 1f }, path));
		EngineHost.RegisterAssets("Music/", path => Named(new AudioClip() { length = 60f }, path));
		EngineHost.RegisterAssets("Materials/", path => Named(new Material(Shader.Find("Diffuse")), path));

		EngineHost.SetJoystickNames(PAD_NAME);
		// The pad is connected before the boot scene loads, so the game finds it from its first
		// frame.
		Application.LoadLevel("Boot");
		Frames(1);
	}

	/// <summary>
	/// One command line; returns what it printed (the game's log included).
	/// </summary>
	public static string Run(string command)
	{
		// The finally restores the previous writer even when the command throws, so later output
		// does not keep going into this buffer.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Execute(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static void Wait(float seconds)
	{
		// Rounded to whole frames with at least one: 0.01 s rounds to 0 and runs 1 frame, 1 s runs
		// 30.
		Frames(Math.Max(1, (int)Math.Round(seconds * 30f)));
	}

	/// <summary>
	/// The screen: scene, popups top first with their texts and buttons, the selected button, other texts and
	/// buttons, the camera and what it sees.
	/// </summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene: " + Application.loadedLevelName + "  time: " + Time.time.ToString("0.0"));

		PopupManager popups = NonScriptableSingleton<PopupManager>.instance;
		Camera gui = FindGuiCamera();
		// The field name must match PopupManager's private list, or GetField returns null and this
		// line fails.
		foreach (PopupBase popup in (List<PopupBase>)typeof(PopupManager).GetField("_activePopups", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popups))
		{
			PelnevikButton[] popupButtons = popup.GetComponentsInChildren<PelnevikButton>();
			s.AppendLine("popup: " + popup.GetType().Name + Texts(popup.GetComponentsInChildren<TextMesh>()));
			// Popup buttons get screen positions from the GUI camera; without one they are listed
			// by name only.
			if (popupButtons.Length > 0)
				s.AppendLine("  buttons:" + Buttons(popupButtons, gui));
		}
		if (PopupManager.selectedButton != null)
			s.AppendLine("selected: " + PopupManager.selectedButton.name);

		List<TextMesh> texts = new List<TextMesh>();
		List<PelnevikButton> buttons = new List<PelnevikButton>();
		foreach (GameObject go in EngineHost.liveObjects)
		{
			// Popup contents are skipped because the popups are printed above, and level items
			// because InView prints them with their state.
			if (!go.activeInHierarchy || go.GetComponentInParent<PopupBase>() != null || go.GetComponentInParent<MainMenuLevelItem>() != null)
				continue;
			TextMesh text = go.GetComponent<TextMesh>();
			if (text != null)
				texts.Add(text);
			PelnevikButton button = go.GetComponent<PelnevikButton>();
			if (button != null)
				buttons.Add(button);
		}
		if (texts.Count > 0)
			s.AppendLine("texts:" + Texts(texts.ToArray()));
		if (buttons.Count > 0)
			s.AppendLine("buttons:" + Buttons(buttons.ToArray(), Camera.main));

		string playing = "";
		foreach (AnimationProxy anim in UnityEngine.Object.FindObjectsOfType<AnimationProxy>())
		{
			if (anim.isPlaying)
				playing += " " + anim.name.Replace("(Clone)", "");
		}
		if (playing.Length > 0)
			s.AppendLine("playing:" + playing);
		CSOpenHelper[] buds = UnityEngine.Object.FindObjectsOfType<CSOpenHelper>();
		if (buds.Length > 0)
			s.AppendLine("buds closed: " + Array.FindAll(buds, b => b.ModelMain.activeSelf).Length + " of " + buds.Length + ", world 1 light map " + ResourcesManager.instance.worldMaterials[0].GetTexture("_LightMap").name);

		string sounds = string.Join(" ", SoundManager.playing);
		if (sounds.Length > 0)
			s.AppendLine("sounds: " + sounds);

		// Stars are printed only while a GameManager exists.
		if (GameManager.instance != null)
			s.AppendLine("stars: " + StarsManager.StarsCount);

		Camera cam = Camera.main;
		if (cam != null)
		{
			s.AppendLine("camera: " + cam.name + " at " + Point(cam.transform.position) + " angles " + Point(cam.transform.eulerAngles));
			s.Append(InView(cam));
		}

		if (AndroidNative.lastMessage != null)
			s.AppendLine("message: " + AndroidNative.lastMessage);
		if (EngineHost.lastOpenedURL != null)
			s.AppendLine("url: " + EngineHost.lastOpenedURL);
		return s.ToString();
	}
	#endregion

	#region Private.
	private const int MAX_IN_VIEW = 40;

	private static void Execute(string command)
	{
		// A null separator splits on any whitespace and empty entries are dropped, so repeated
		// spaces are harmless; a blank line does nothing and runs no frames.
		string[] a = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return;

		GamepadButtonControl button;
		GamepadAxisControl axis;
		switch (a[0].ToLowerInvariant())
		{
			// show and wait return early, skipping the three trailing frames.
			case "show":
				Console.Write(Show());
				return;
			case "wait":
				Wait(Arg(a, 1, 1f));
				return;
			case "tap":
				// A tap is a zero-second drag: began and ended at one point with no moved frames.
				Drag(new Vector2(Arg(a, 1), Arg(a, 2)), new Vector2(Arg(a, 1), Arg(a, 2)), 0f);
				break;
			case "drag":
				Drag(new Vector2(Arg(a, 1), Arg(a, 2)), new Vector2(Arg(a, 3), Arg(a, 4)), Arg(a, 5, 0.5f));
				break;
			case "pinch":
				// "in" moves the fingers together and any other word moves them apart; the centre
				// defaults to the middle of the screen.
				Pinch(a.Length > 1 && a[1].ToLowerInvariant() == "in", new Vector2(Arg(a, 2, Screen.width / 2), Arg(a, 3, Screen.height / 2)));
				break;
			case "network":
				EngineHost.SetInternet(IsOn(a));
				break;
			case "gamepad":
				// As on Android, an unplugged pad leaves an empty name in the list.
				EngineHost.SetJoystickNames(IsOn(a) ? new string[] { PAD_NAME } : new string[] { "" });
				break;
			default:
				// Both parses ignore case, and button names are tried before axis names; a missing
				// hold time gives 0 seconds, which HoldFrames raises to 2 frames.
				if (Enum.TryParse(a[0], true, out button))
					Press(button, Arg(a, 1, 0f));
				else if (Enum.TryParse(a[0], true, out axis))
					Tilt(axis, Arg(a, 1), Arg(a, 2), Arg(a, 3, 0f));
				else
				{
					Console.WriteLine("unknown command: " + command);
					return;
				}
				break;
		}
		// Three extra frames after any input let the game respond before the next command or Show.
		Frames(3);
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Frame(FRAME_TIME);
	}

	/// <summary>
	/// Frames for a hold: at least 2.
	/// </summary>
	private static int HoldFrames(float seconds)
	{
		// The floor of 2 keeps even a zero-second press down for two frames before it is released.
		return Math.Max(2, (int)Math.Round(seconds * 30f));
	}

	/// <summary>
	/// A button by GamepadController's mapping; a d-pad direction is its axis at +-1.
	/// </summary>
	private static void Press(GamepadButtonControl control, float seconds)
	{
		string name = control.ToString();
		if (name.StartsWith("DPAD_"))
		{
			// A name containing HORIZONTAL uses the horizontal d-pad axis, any other the vertical;
			// a name ending in POS sets +1, any other -1.
			string axis = GamepadController.gamePadMapping[name.Contains("HORIZONTAL") ? GamePadControls.DPAD_HORIZONTAL : GamePadControls.DPAD_VERTICAL];
			EngineHost.SetAxis(axis, name.EndsWith("POS") ? 1f : -1f);
			Frames(HoldFrames(seconds));
			EngineHost.SetAxis(axis, 0f);
			return;
		}
		// Every other button must share its name with a GamePadControls member, or Enum.Parse
		// throws.
		string input = GamepadController.gamePadMapping[(GamePadControls)Enum.Parse(typeof(GamePadControls), name)];
		EngineHost.SetButton(input, true);
		Frames(HoldFrames(seconds));
		EngineHost.SetButton(input, false);
	}

	/// <summary>
	/// A stick or the d-pad at (x, y) as GamepadController reads it: y up is positive.
	/// </summary>
	private static void Tilt(GamepadAxisControl control, float x, float y, float seconds)
	{
		// The axis control's name plus _HORIZONTAL and _VERTICAL must both name GamePadControls
		// members.
		string h = GamepadController.gamePadMapping[(GamePadControls)Enum.Parse(typeof(GamePadControls), control + "_HORIZONTAL")];
		string v = GamepadController.gamePadMapping[(GamePadControls)Enum.Parse(typeof(GamePadControls), control + "_VERTICAL")];
		EngineHost.SetAxis(h, x);
		EngineHost.SetAxis(v, y);
		Frames(HoldFrames(seconds));
		EngineHost.SetAxis(h, 0f);
		EngineHost.SetAxis(v, 0f);
	}

	/// <summary>
	/// One finger: began, moved over the seconds (none for a tap), ended, lifted.
	/// </summary>
	private static void Drag(Vector2 from, Vector2 to, float seconds)
	{
		// A 0.5 s drag gives 15 moved frames; zero or negative seconds give none, so a tap takes
		// just the began and ended frames.
		int steps = seconds > 0f ? Math.Max(1, (int)Math.Round(seconds * 30f)) : 0;
		Touches(TouchPhase.Began, from, Vector2.zero);
		Vector2 prev = from;
		for (int i = 1; i <= steps; i++)
		{
			Vector2 p = Vector2.Lerp(from, to, i / (float)steps);
			// Each delta is the distance from the previous point, so the deltas add up to the
			// whole drag.
			Touches(TouchPhase.Moved, p, p - prev);
			prev = p;
		}
		Touches(TouchPhase.Ended, to, Vector2.zero);
		// The empty call clears the touches without running a frame, so the frames Execute runs
		// next see no finger.
		EngineHost.SetTouches();
	}

	/// <summary>
	/// Two fingers either side of the centre, moving together (in) or apart (out) over half a second.
	/// </summary>
	private static void Pinch(bool inward, Vector2 centre)
	{
		// Fingers start 250 or 50 px either side of the centre; going in from 250 to 50 over 15
		// steps moves each finger about 13.3 px a frame.
		float from = inward ? 250f : 50f;
		float to = inward ? 50f : 250f;
		const int steps = 15;
		Touches(TouchPhase.Began, centre + new Vector2(from, 0), Vector2.zero, centre - new Vector2(from, 0), Vector2.zero);
		for (int i = 1; i <= steps; i++)
		{
			float d = from + (to - from) * i / steps;
			float delta = (to - from) / steps;
			Touches(TouchPhase.Moved, centre + new Vector2(d, 0), new Vector2(delta, 0), centre - new Vector2(d, 0), new Vector2(-delta, 0));
		}
		Touches(TouchPhase.Ended, centre + new Vector2(to, 0), Vector2.zero, centre - new Vector2(to, 0), Vector2.zero);
		EngineHost.SetTouches();
	}

	/// <summary>
	/// One frame with touches in one phase: (position, delta) pairs, fingers 0, 1...
	/// </summary>
	private static void Touches(TouchPhase phase, params Vector2[] positionDeltaPairs)
	{
		// Values are read as pairs, so an odd last value would be ignored; finger ids follow the
		// pair order and each call runs exactly one frame.
		Touch[] touches = new Touch[positionDeltaPairs.Length / 2];
		for (int i = 0; i < touches.Length; i++)
		{
			touches[i] = new Touch() { fingerId = i, position = positionDeltaPairs[2 * i], deltaPosition = positionDeltaPairs[2 * i + 1], deltaTime = FRAME_TIME, tapCount = 1, phase = phase };
		}
		EngineHost.SetTouches(touches);
		Frames(1);
	}

	private static float Arg(string[] a, int index, float fallback = 0f)
	{
		float v;
		// Invariant culture keeps "0.5" readable whatever the system locale; a missing or
		// unreadable argument gives the fallback.
		return index < a.Length && float.TryParse(a[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : fallback;
	}

	private static bool IsOn(string[] a)
	{
		// Only the word "off" switches off; no argument or any other word means on.
		return a.Length < 2 || a[1].ToLowerInvariant() != "off";
	}

	private static T Named<T>(T asset, string path) where T : UnityEngine.Object
	{
		asset.name = path;
		return asset;
	}

	/// <summary>
	/// The popup camera (Scenes.GuiCamera's); null in the scenes that have none.
	/// </summary>
	private static Camera FindGuiCamera()
	{
		GameObject named = GameObject.Find("GUICamera");
		return named != null ? named.camera : null;
	}

	private static string Texts(TextMesh[] texts)
	{
		StringBuilder s = new StringBuilder();
		foreach (TextMesh t in texts)
		{
			if (!string.IsNullOrEmpty(t.text))
				s.Append(" \"" + t.text.Replace("\n", "\\n") + "\"");
		}
		return s.ToString();
	}

	private static string Buttons(PelnevikButton[] buttons, Camera cam)
	{
		StringBuilder s = new StringBuilder();
		foreach (PelnevikButton b in buttons)
			s.Append(" " + b.name + (cam != null ? ScreenPosition(cam, b.transform.position) : ""));
		return s.ToString();
	}

	/// <summary>
	/// Worlds, open level items (world-level, state, stars, selection) and other touchable objects in the camera's view.
	/// </summary>
	private static string InView(Camera cam)
	{
		StringBuilder s = new StringBuilder();
		int count = 0;
		int closed = 0;
		foreach (GameObject go in EngineHost.liveObjects)
		{
			// Listing stops after 40 entries; closed levels are tallied separately and do not
			// count toward this limit.
			if (count >= MAX_IN_VIEW)
			{
				s.AppendLine("  ...");
				break;
			}
			Collider col = go.collider;
			// Only active objects with an enabled collider are listed; buttons and popup contents
			// are left out because they are printed elsewhere.
			if (!go.activeInHierarchy || col == null || !col.enabled || go.GetComponent<PelnevikButton>() != null || go.GetComponentInParent<PopupBase>() != null)
				continue;
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			// A z of zero or less is behind the camera; points outside the screen rectangle are
			// skipped too.
			if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height)
				continue;

			MainMenuLevelItem level = go.GetComponent<MainMenuLevelItem>();
			if (level != null && level.levelState == LevelState.CLOSED)
			{
				closed++;
				continue;
			}
			string what = go.name.Replace("(Clone)", "");
			LevelObject levelObject = go.GetComponentInParent<LevelObject>();
			if (levelObject != null)
				what += " " + levelObject.objectState;
			SelectionProxy selector = go.GetComponentInChildren<SelectionProxy>();
			if (selector != null && selector.isSelected)
				what += " <selected>";
			if (level != null)
				what = "level " + (go.GetComponentInParent<MainMenuWorldItem>().number + 1) + "-" + go.name.Replace("LevelItem_", "") + " " + level.levelState + " stars " + level.GetStarsCount() + (MainMenuLevelItem.selector != null && MainMenuLevelItem.selector.activeInHierarchy && MainMenuLevelItem.selector.transform.position == go.transform.position ? " <selected>" : "");
			s.AppendLine("  " + what + ScreenPosition(cam, go.transform.position));
			count++;
		}
		if (closed > 0)
			s.AppendLine("  and " + closed + " closed levels");
		return s.ToString();
	}

	private static string ScreenPosition(Camera cam, Vector3 position)
	{
		Vector3 p = cam.WorldToScreenPoint(position);
		// Coordinates are rounded to whole pixels in the camera's screen space.
		return " (" + Math.Round(p.x) + "," + Math.Round(p.y) + ")";
	}

	private static string Point(Vector3 v)
	{
		// + 0 turns -0 into 0.
		return "(" + (Math.Round(v.x, 1) + 0) + "," + (Math.Round(v.y, 1) + 0) + "," + (Math.Round(v.z, 1) + 0) + ")";
	}
	#endregion
}
