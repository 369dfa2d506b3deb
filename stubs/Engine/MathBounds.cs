// Stand-in for the Unity engine's Bounds type, written for this project from the game's callers.

namespace UnityEngine
{
	/// <summary>
	/// An axis-aligned box given by its centre and its size.
	/// </summary>
	public struct Bounds
	{
		private Vector3 _center;
		private Vector3 _extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			_center = center;
			_extents = size * 0.5f;
		}

		#region Public.

		public Vector3 center { get { return _center; } }
		/// <summary>
		/// Full width, height and depth.
		/// </summary>
		public Vector3 size { get { return _extents * 2f; } }
		/// <summary>
		/// Half the size.
		/// </summary>
		public Vector3 extents { get { return _extents; } }
		public Vector3 min { get { return _center - _extents; } }
		public Vector3 max { get { return _center + _extents; } }

		#endregion
	}
}
