// Stand-in for the Android Native plugin's Google Play sign-in (GooglePlayConnection), written for this
// project from the game's callers (AchievmentsPopup, GooglePopup).
using System.Collections;
using UnityEngine;

/// <summary>
/// There is no sign-in service here: a connect needs the network, and with it the player is signed in
/// on the next frame ("player_connected" is dispatched); without it the state stays not connected.
/// </summary>
public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
	private static GPConnectionState _state;

	#region Public.

	public static GPConnectionState state { get { return _state; } }

	public void connect()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			_state = GPConnectionState.STATE_DISCONNECTED;
			return;
		}
		if (_state == GPConnectionState.STATE_CONNECTING)
			return;
		_state = GPConnectionState.STATE_CONNECTING;
		StartCoroutine(SignIn());
	}

	#endregion

	#region Private.

	/// <summary>
	/// A new connection object starts signed out (a new run of the engine).
	/// </summary>
	private void Awake()
	{
		_state = GPConnectionState.STATE_UNCONFIGURED;
	}

	private IEnumerator SignIn()
	{
		yield return null;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			_state = GPConnectionState.STATE_DISCONNECTED;
			yield break;
		}
		_state = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected");
	}

	#endregion
}
