/// <summary>
/// Graphics quality tiers; Platform saves them as ints, so LOW is 0 and HIGH is 2.
/// </summary>
public enum HardwareLevel
{
	LOW,
	MIDDLE,
	HIGH
}
