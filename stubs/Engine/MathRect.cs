// Stand-in for the Unity engine's Rect type, written for this project from the game's callers.

namespace UnityEngine
{
	/// <summary>
	/// A 2D rectangle from (x, y) with width and height (screen and GUI areas).
	/// </summary>
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
