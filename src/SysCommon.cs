/// <summary>
/// Device queries.
/// </summary>
public static class SysCommon
{
	// This build has no package manager to ask, so no other app counts as installed and links open
	// in the browser.
	public static bool IsPackageAppPresent(string packageName)
	{
		return false;
	}
}
