/// <summary>
/// Phases of a touch. GuiScroll indexes its callbacks by these values, so the order stays as it is.
/// </summary>
public enum iPhoneTouchPhase
{
	Began,
	Moved,
	Stationary,
	Ended,
	Canceled
}
