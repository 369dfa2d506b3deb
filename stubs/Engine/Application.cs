// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// Application, scene loading, Resources, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		English,
		French,
		German,
		Russian,
		Italian,
		Spanish,
		Portuguese,
		Unknown
	}

	/// <summary>
	/// Scenes, quitting, links and device state the host sets.
	/// </summary>
	public static class Application
	{
		#region Public.
		public static string loadedLevelName
		{
			get { return _loadedLevel; }
		}

		public static NetworkReachability internetReachability
		{
			get { return _reachability; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return EngineHost.systemLanguage; }
		}

		public static int targetFrameRate
		{
			get { return _targetFrameRate; }
			// The value is only stored here and has no effect on the frame rate, unlike Unity,
			// which limits how often frames run.
			set { _targetFrameRate = value; }
		}

		/// <summary>Loads at the end of this frame.</summary>
		public static void LoadLevel(string name)
		{
			Scenes.Queue(name, false);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Scenes.Queue(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Scenes.Queue(name, true);
		}

		public static void Quit()
		{
			// This stub only records the request, which the host reads as
			// EngineHost.quitRequested; Unity closes the application.
			_quit = true;
		}

		public static void OpenURL(string url)
		{
			// The URL is only stored and logged, with nothing opened, unlike Unity, which opens it
			// in the system browser.
			_lastURL = url;
			Debug.Log("OpenURL: " + url);
		}
		#endregion

		#region Private.
		internal static string _loadedLevel = "";
		internal static NetworkReachability _reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		internal static int _targetFrameRate = -1;
		internal static bool _quit;
		internal static string _lastURL;

		internal static void Reset()
		{
			_loadedLevel = "";
			_reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			_targetFrameRate = -1;
			_quit = false;
			_lastURL = null;
		}
		#endregion
	}

	/// <summary>
	/// The scene builders the host registered and the loads asked for this frame.
	/// </summary>
	internal static class Scenes
	{
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		private static List<KeyValuePair<string, AsyncOperation>> _pending = new List<KeyValuePair<string, AsyncOperation>>();
		private static List<bool> _additive = new List<bool>();

		internal static void Reset()
		{
			builders.Clear();
			_pending.Clear();
			_additive.Clear();
		}

		internal static AsyncOperation Queue(string name, bool additive)
		{
			if (!builders.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			_pending.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			_additive.Add(additive);
			return op;
		}

		/// <summary>End of frame: the loads asked before it (those asked while loading wait a frame).</summary>
		internal static void RunPending()
		{
			List<KeyValuePair<string, AsyncOperation>> pending = _pending;
			List<bool> additive = _additive;
			_pending = new List<KeyValuePair<string, AsyncOperation>>();
			_additive = new List<bool>();
			for (int i = 0; i < pending.Count; i++)
			{
				Load(pending[i].Key, additive[i]);
				pending[i].Value._done = true;
			}
		}

		private static void Load(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in Lifecycle.objects.ToArray())
				{
					if (!go._destroyed && go._transform._parent == null && !go._keepOnLoad)
					{
						Lifecycle.DestroyNow(go);
					}
				}
				Lifecycle.RunDestroys();
				Application._loadedLevel = name;
			}
			Lifecycle.BeginDefer();
			try
			{
				builders[name]();
			}
			catch (Exception ex)
			{
				EngineHost.ReportException(ex);
			}
			finally
			{
				Lifecycle.EndDefer();
			}
		}
	}

	/// <summary>
	/// Assets by path: the host's prefabs and asset makers, and text files under the resources folder.
	/// </summary>
	public static class Resources
	{
		#region Public.
		public static Object Load(string path)
		{
			Object found;
			if (_loaded.TryGetValue(path, out found))
			{
				return found;
			}
			Func<GameObject> prefab;
			if (_prefabs.TryGetValue(path, out prefab))
			{
				Lifecycle.inertDepth++;
				try
				{
					found = prefab();
				}
				finally
				{
					Lifecycle.inertDepth--;
				}
			}
			else
			{
				foreach (KeyValuePair<string, Func<string, Object>> maker in _assets)
				{
					if (path.StartsWith(maker.Key))
					{
						found = maker.Value(path);
						break;
					}
				}
			}
			// Only .txt files are read here, while Unity also loads text assets with other
			// extensions such as .json, .xml and .bytes.
			string file = Path.Combine(EngineHost.resourcesFolder, path + ".txt");
			if (found == null && File.Exists(file))
			{
				found = new TextAsset(File.ReadAllText(file));
				found.name = Path.GetFileName(path);
			}
			if (found != null)
			{
				_loaded[path] = found;
			}
			return found;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}
		#endregion

		#region Private.
		internal static Dictionary<string, Func<GameObject>> _prefabs = new Dictionary<string, Func<GameObject>>();
		internal static List<KeyValuePair<string, Func<string, Object>>> _assets = new List<KeyValuePair<string, Func<string, Object>>>();
		private static Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		internal static void Reset()
		{
			foreach (Object o in _loaded.Values)
			{
				GameObject go = o as GameObject;
				if (go != null)
				{
					MarkDestroyed(go);
				}
			}
			_prefabs.Clear();
			_assets.Clear();
			_loaded.Clear();
		}

		private static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go._components)
			{
				c._destroyed = true;
			}
			foreach (Transform child in go._transform._children)
			{
				MarkDestroyed(child._gameObject);
			}
			go._destroyed = true;
		}
		#endregion
	}

	/// <summary>A text file from Resources.</summary>
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			_text = text;
		}

		public string text
		{
			get { return _text; }
		}

		[SerializeField]
		private string _text;
	}
}
