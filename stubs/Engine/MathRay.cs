// Stand-in for the Unity engine's Ray type, written for this project from the game's callers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A half line from origin along a unit direction.
	/// </summary>
	public struct Ray
	{
		private Vector3 _origin;
		private Vector3 _direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			_origin = origin;
			_direction = direction.normalized;
		}

		#region Public.

		public Vector3 origin { get { return _origin; } }
		/// <summary>
		/// Always kept at unit length.
		/// </summary>
		public Vector3 direction { get { return _direction; } }

		#endregion
	}
}
