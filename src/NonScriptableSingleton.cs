/// <summary>
/// Base for the plain-class singletons: made on first use and kept for the whole run.
/// </summary>
public abstract class NonScriptableSingleton<T> where T : class, new()
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if(_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}
