using UnityEngine;

/// <summary>
/// Graphics quality level: the player's choice when saved, else estimated from the device.
/// </summary>
public static class Platform
{
	#region Public.
	public static HardwareLevel hardwareLevel
	{
		get { return (HardwareLevel)PlayerPrefs.GetInt(LEVEL_KEY, (int)Estimate()); }
	}

	/// <summary>
	/// Keeps the saved level; a first start saves the estimated one.
	/// </summary>
	public static void Init()
	{
		if (!PlayerPrefs.HasKey(LEVEL_KEY))
			SetLevel(Estimate());
	}

	public static void SetLevel(HardwareLevel level)
	{
		PlayerPrefs.SetInt(LEVEL_KEY, (int)level);
		PlayerPrefs.Save();
	}
	#endregion

	#region Private.
	private const string LEVEL_KEY = "HardwareLevel";

	/// <summary>
	/// Rule: 4 or more cores with at least 1024 MB of graphics memory is HIGH; 2 or more cores with
	/// at least 512 MB is MIDDLE; anything less is LOW.
	/// </summary>
	private static HardwareLevel Estimate()
	{
		if (SystemInfo.processorCount >= 4 && SystemInfo.graphicsMemorySize >= 1024)
			return HardwareLevel.HIGH;
		if (SystemInfo.processorCount >= 2 && SystemInfo.graphicsMemorySize >= 512)
			return HardwareLevel.MIDDLE;
		return HardwareLevel.LOW;
	}
	#endregion
}
