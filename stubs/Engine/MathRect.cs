// Stand-in for the Unity engine's Rect type, written for this project from the game's callers.
using System;
using System.Globalization;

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

		#region Public.

		public float xMin { get { return Math.Min(x, x + width); } }
		public float xMax { get { return Math.Max(x, x + width); } }
		public float yMin { get { return Math.Min(y, y + height); } }
		public float yMax { get { return Math.Max(y, y + height); } }

		/// <summary>
		/// True when the point is inside; the low edges count as inside, the high ones do not.
		/// </summary>
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}

		#endregion
	}
}
