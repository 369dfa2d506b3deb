// Stand-in for the Android Native plugin's native alert (AndroidNative.showMessage), written for this
// project from the game's callers (LoadNext).
using UnityEngine;

/// <summary>
/// A native alert is logged, and kept in lastMessage for the screen dump.
/// </summary>
public static class AndroidNative
{
	/// <summary>
	/// "title: message" of the last alert; null before any.
	/// </summary>
	public static string lastMessage;

	public static void showMessage(string title, string message, string ok)
	{
		lastMessage = title + ": " + message;
		Debug.Log("Alert \"" + title + "\": " + message + " [" + ok + "]");
	}
}
