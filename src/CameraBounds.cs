/// <summary>
/// Camera limits of a world; left holds the larger x and right the smaller.
/// </summary>
public class CameraBounds
{
	public float left;
	public float right;
	public float top;
	public float bottom;
}
