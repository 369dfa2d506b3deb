// Stand-in for Google's expansion-file (OBB) downloader plugin (GooglePlayDownloader), written for this
// project from the game's callers (LoadNext). It works on a folder of this machine.
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The expansion folder is storageFolder (null = no storage). There is no store to download from:
/// FetchOBB writes the main OBB file into the folder about a second later, run by the engine's frames.
/// </summary>
public static class GooglePlayDownloader
{
	#region Public.

	/// <summary>
	/// Folder the expansion files live in; null when there is no storage.
	/// </summary>
	public static string storageFolder = Path.Combine(Path.GetTempPath(), "obb");
	/// <summary>
	/// Names the main OBB file: main.1.&lt;packageName&gt;.obb.
	/// </summary>
	public static string packageName = "com.example.game";

	/// <summary>
	/// The expansion folder, or null when there is no storage.
	/// </summary>
	public static string GetExpansionFilePath()
	{
		return storageFolder;
	}

	/// <summary>
	/// Full path of the main OBB file in expPath when it is there, else null.
	/// </summary>
	public static string GetMainOBBPath(string expPath)
	{
		if (expPath == null)
			return null;
		string path = Path.Combine(expPath, "main." + VERSION_CODE + "." + packageName + ".obb");
		return File.Exists(path) ? path : null;
	}

	/// <summary>
	/// Starts fetching the main OBB file (once; a second call while one runs does nothing).
	/// </summary>
	public static void FetchOBB()
	{
		if (storageFolder == null || _fetcher != null)
			return;
		GameObject go = new GameObject("GooglePlayDownloader");
		Object.DontDestroyOnLoad(go);
		_fetcher = go.AddComponent<Fetcher>();
		_fetcher.StartCoroutine(_fetcher.Fetch(storageFolder));
	}

	#endregion

	#region Private.

	private const int VERSION_CODE = 1;
	private const float FETCH_TIME = 1f;
	private static Fetcher _fetcher;

	/// <summary>
	/// Helper object that writes the file after FETCH_TIME and then removes itself.
	/// </summary>
	private sealed class Fetcher : MonoBehaviour
	{
		public IEnumerator Fetch(string folder)
		{
			yield return new WaitForSeconds(FETCH_TIME);
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "main." + VERSION_CODE + "." + packageName + ".obb");
			File.WriteAllText(path, "expansion file stand-in\n");
			Debug.Log("GooglePlayDownloader: fetched " + path);
			Destroy(gameObject);
		}
	}

	#endregion
}
