/// <summary>
/// Game version string kept as a const, so the compiler copies it into every caller.
/// </summary>
public static class GlobalConfig
{
	public const string VERSION = "1.0";
}
