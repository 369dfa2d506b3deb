// Stand-in for the NGUI plugin's position tween (TweenPosition), written for this project from the game's
// callers (AdvancedTweener).
using UnityEngine;

/// <summary>
/// Moves the object's local position in a straight line from from to to.
/// </summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	/// <summary>
	/// The object's local position.
	/// </summary>
	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		position = from * (1f - factor) + to * factor;
	}
}
