/// <summary>
/// Device orientation, kept for the iPhoneInput shim; nothing reads a value of it.
/// </summary>
public enum iPhoneOrientation
{
}
