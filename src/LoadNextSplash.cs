public partial class LoadNext
{
	/// <summary>
	/// Shows the splash while the Preloader scene loads.
	/// </summary>
	private void LoadSplash()
	{
		renderer.enabled = true;
	}
}
