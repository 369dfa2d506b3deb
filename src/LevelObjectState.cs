/// <summary>
/// State of a level object; BeamReciever sets ACTIVATED after lit delay and NONE when unlit.
/// </summary>
public enum LevelObjectState
{
	NONE,
	ACTIVATED,
	REVERSED
}
