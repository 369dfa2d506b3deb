// Stand-in for the Unity engine, written for this project (not the engine's code): EngineHost, the side the
// start program and the tests drive (scenes, prefabs, frames, input, device state). Unity has no such class.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Plays the engine's part: registers scenes and prefabs, runs frames, feeds input and device state.
	/// </summary>
	public static class EngineHost
	{
		#region Public.
		/// <summary>Folder whose .txt files load as TextAssets (path without .txt).</summary>
		public static string resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>PlayerPrefs file: loaded on Reset/first use, written on each change.</summary>
		public static string prefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		/// <summary>Exceptions thrown by game code in messages and coroutines (also printed to stderr).</summary>
		public static List<string> errors = new List<string>();
		/// <summary>The device language Application.systemLanguage gives.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static bool quitRequested
		{
			get { return Application._quit; }
		}

		public static string lastOpenedURL
		{
			get { return Application._lastURL; }
		}

		/// <summary>Every live (non-template, not destroyed) GameObject, active or not, creation order.</summary>
		public static IEnumerable<GameObject> liveObjects
		{
			get { return Lifecycle.liveObjects; }
		}

		/// <summary>A clean engine: every object gone, no registrations, time 0, input cleared, prefs reloaded.</summary>
		public static void Reset()
		{
			Lifecycle.Reset();
			Coroutines.Reset();
			Scenes.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			SystemInfo.Reset();
			PlayerPrefs.Reset();
			GUI._lastLabel = null;
			GL._clearColor = Color.black;
			systemLanguage = SystemLanguage.English;
			errors.Clear();
		}

		public static void RegisterScene(string name, Action build)
		{
			Scenes.builders[name] = build;
		}

		/// <summary>Resources.Load(path) gives the template this makes (built once, inert); Instantiate copies it live.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			Resources._prefabs[path] = build;
		}

		/// <summary>Resources.Load of any other path under the prefix gives make(path).</summary>
		public static void RegisterAssets(string pathPrefix, Func<string, Object> make)
		{
			Resources._assets.Add(new KeyValuePair<string, Func<string, Object>>(pathPrefix, make));
		}

		/// <summary>One frame: Start, Update, Invoke, coroutines, LateUpdate, OnGUI, touch-as-mouse, end of frame,
		/// destroys, scene loads.</summary>
		public static void Frame(float deltaTime)
		{
			Lifecycle.RunFrame(deltaTime);
		}

		public static void SetButton(string name, bool down)
		{
			Input._buttons[name] = down;
		}

		public static void SetAxis(string name, float value)
		{
			Input._axes[name] = value;
		}

		public static void SetJoystickNames(params string[] names)
		{
			Input._joysticks = (string[])names.Clone();
		}

		/// <summary>The touches Input gives until the next call.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input._touches = (Touch[])touches.Clone();
			Input._fresh = true;
		}

		public static void SetInternet(bool reachable)
		{
			Application._reachability = reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		}
		#endregion

		#region Private.
		/// <summary>An exception from game code: printed as Unity's console would, recorded, and the frame goes on.</summary>
		internal static void ReportException(Exception ex)
		{
			Console.Error.WriteLine("Exception: " + ex);
			errors.Add(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}
		#endregion
	}
}
