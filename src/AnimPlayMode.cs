/// <summary>
/// Sets how AnimationProxy.playClip runs a clip: FORWARD from its start, REVERSE from its end with
/// negated speed.
/// </summary>
public enum AnimPlayMode
{
	FORWARD,
	REVERSE
}
