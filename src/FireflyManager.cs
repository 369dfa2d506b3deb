using System;

/// <summary>
/// The firefly energy: harvested from energy objects, spent while the firefly is held. Kept for
/// the run only. The level's FireflySpawner registers itself as spawner.
/// </summary>
public class FireflyManager : NonScriptableSingleton<FireflyManager>
{
	#region Public.
	public static event Action UpdateEnergy_Event;

	public static FireflySpawner spawner;

	public static bool isFireflyAvailable
	{
		get { return instance._energy > 0; }
	}

	public int energy
	{
		get { return _energy; }
	}

	public static void Harvest()
	{
		Harvest(DEFAULT_HARVEST);
	}

	public static void Harvest(int amount)
	{
		instance._energy += amount;
		RaiseUpdateEnergy();
	}

	/// <summary>
	/// Energy spent holding the firefly, never below 0.
	/// </summary>
	public static void IncreaseWasted(int amount)
	{
		instance._energy = Math.Max(0, instance._energy - amount);
		RaiseUpdateEnergy();
	}

	/// <summary>
	/// Time the firefly was held; nothing reads it.
	/// </summary>
	public static void IncreaseUseTime(float time)
	{
	}
	#endregion

	#region Private.
	private const int DEFAULT_HARVEST = 10;

	private int _energy;

	private static void RaiseUpdateEnergy()
	{
		if (UpdateEnergy_Event != null)
		{
			UpdateEnergy_Event();
		}
	}
	#endregion
}
