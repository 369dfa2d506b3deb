public static class FloatExtensions
{
	/// <summary>
	/// Minutes and seconds without padding, e.g. 0 gives "0:0" and 65.7 gives "1:5".
	/// </summary>
	public static string GetTimeStringFromSeconds(this float seconds)
	{
		int total = (int)seconds;
		return (total / 60).ToString() + ":" + (total % 60).ToString();
	}
}
