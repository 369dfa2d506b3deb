using UnityEngine;

/// <summary>
/// Base for the scene singletons: a subclass registers itself with InitialiseInstance in its own
/// Awake. The base has no Unity messages of its own, so subclasses keep theirs.
/// </summary>
public abstract class SingleScript<T> : MonoBehaviour where T : SingleScript<T>
{
	private static T _instance;

	// Null when none is registered or the registered one was destroyed.
	public static T instance
	{
		get { return _instance != null ? _instance : null; }
	}

	public static bool isNull
	{
		get { return _instance == null; }
	}

	protected void InitialiseInstance()
	{
		_instance = (T)this;
	}
}
