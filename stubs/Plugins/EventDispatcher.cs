// Stand-in for the Android Native plugin's event dispatcher (Google Play part), written for this project
// from the game's callers (AchievmentsPopup, GooglePopup).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named events with plain listeners.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
	private Dictionary<string, List<Action>> _listeners = new Dictionary<string, List<Action>>();

	#region Public.

	public void addEventListener(string eventName, Action handler)
	{
		List<Action> list;
		if (!_listeners.TryGetValue(eventName, out list))
		{
			list = new List<Action>();
			_listeners[eventName] = list;
		}
		list.Add(handler);
	}

	public void removeEventListener(string eventName, Action handler)
	{
		List<Action> list;
		if (_listeners.TryGetValue(eventName, out list))
			list.Remove(handler);
	}

	/// <summary>
	/// Calls every listener of the event; a listener may remove itself while being called.
	/// </summary>
	public void dispatch(string eventName)
	{
		List<Action> list;
		if (!_listeners.TryGetValue(eventName, out list))
			return;
		foreach (Action handler in list.ToArray())
			handler();
	}

	#endregion
}
