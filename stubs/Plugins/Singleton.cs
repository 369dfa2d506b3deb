// Stand-in for the Android Native plugin's singleton base (Google Play part), written for this project
// from the game's callers (AchievmentsPopup, GooglePopup).
using UnityEngine;

/// <summary>
/// One live T: the one in the scene, or one made on a new GameObject that survives scene loads.
/// </summary>
public class Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType(typeof(T)) as T;
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
					Object.DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}
}
