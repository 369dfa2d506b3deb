using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// There is no analytics service: every event and its arguments go to the log.
/// </summary>
public static class AnalyticsManager
{
	#region Public.
	public static void SetUp()
	{
		Debug.Log("Analytics: session started");
	}

	/// <summary>
	/// timed marks an event whose duration the service would measure.
	/// </summary>
	public static void LogEventSimple(string eventName, bool timed = true)
	{
		Debug.Log("Analytics: " + eventName + Timed(timed));
	}

	public static void LogEventWithArgs(string eventName, Dictionary<string, string> args, bool timed = true)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in args)
		{
			pairs.Add(pair.Key + pair.Value);
		}
		Debug.Log("Analytics: " + eventName + " {" + string.Join(", ", pairs.ToArray()) + "}" + Timed(timed));
	}

	public static void LogFacebook(string eventName)
	{
		Debug.Log("Analytics: Facebook " + eventName);
	}

	public static void LogTwitter(string eventName)
	{
		Debug.Log("Analytics: Twitter " + eventName);
	}

	public static void LogLevelStart(string level, int launches)
	{
		Debug.Log("Analytics: level start " + level + " launch " + launches + Timed(true));
	}

	/// <summary>
	/// stars is -1 when the level was left unfinished.
	/// </summary>
	public static void LogLevelFinish(string level, int stars)
	{
		Debug.Log("Analytics: level finish " + level + " stars " + stars);
	}

	/// <summary>
	/// Ends the timed level-start event.
	/// </summary>
	public static void EndLevelStart(int launches)
	{
		Debug.Log("Analytics: level start ended, launch " + launches);
	}
	#endregion

	#region Private.
	private static string Timed(bool timed)
	{
		return timed ? " (timed)" : string.Empty;
	}
	#endregion
}
