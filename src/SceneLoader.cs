using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Loads the game's scenes by type and tells listeners which scene starts and which one it
/// replaces.
/// </summary>
public static class SceneLoader
{
	private static readonly Dictionary<SceneType, string> _sceneNames = new Dictionary<SceneType, string>()
	{
		{SceneType.LEVEL,	"GameScene"},
		{SceneType.MENU,	"MenuScene"},
		{SceneType.OPENING,	"CSOpening"}
	};

	// Current scene type, previous scene type.
	public static event Action<SceneType, SceneType> StartScene_Event;

	public static SceneType prevSceneType
	{
		get;
		private set;
	}

	public static void LoadScene(SceneType sceneType)
	{
		// The scene being left is the loaded one, whether it came through here or by name.
		foreach(KeyValuePair<SceneType, string> scene in _sceneNames)
		{
			if(scene.Value == Application.loadedLevelName)
				prevSceneType = scene.Key;
		}

		if(StartScene_Event != null)
			StartScene_Event(sceneType, prevSceneType);

		Application.LoadLevelAsync(_sceneNames[sceneType]);
	}
}
