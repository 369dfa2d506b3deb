/// <summary>
/// Device orientation, kept for the iPhoneInput shim.
/// </summary>
public enum iPhoneOrientation
{
	Unknown,
	Portrait,
	PortraitUpsideDown,
	LandscapeLeft,
	LandscapeRight,
	FaceUp,
	FaceDown
}
