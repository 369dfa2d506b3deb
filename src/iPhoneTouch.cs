using UnityEngine;

/// <summary>
/// The game's own touch record: the engine's touch plus the position it had on the previous frame.
/// </summary>
public struct iPhoneTouch
{
	public Vector2 position;
	public Vector2 prevPosition;
	public Vector2 deltaPosition;
	public iPhoneTouchPhase phase;
}
