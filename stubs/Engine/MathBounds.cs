// Stand-in for the Unity engine's Bounds type, written for this project from the game's callers.
using System;
using System.Globalization;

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

		public Vector3 center { get { return _center; } set { _center = value; } }
		/// <summary>
		/// Full width, height and depth.
		/// </summary>
		public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
		/// <summary>
		/// Half the size.
		/// </summary>
		public Vector3 extents { get { return _extents; } set { _extents = value; } }
		public Vector3 min { get { return _center - _extents; } }
		public Vector3 max { get { return _center + _extents; } }

		/// <summary>
		/// True when the point is inside or on the box.
		/// </summary>
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return IntersectRay(ray, out distance);
		}

		/// <summary>
		/// True when the ray (a half line) meets the box; distance is along the ray to where it enters
		/// the box, negative when the ray starts inside it.
		/// </summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 origin = ray.origin, dir = ray.direction, lo = min, hi = max;
			float tNear = float.NegativeInfinity;
			float tFar = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-12f)
				{
					// Parallel to this pair of faces: it must already lie between them.
					if (origin[i] < lo[i] || origin[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - origin[i]) / dir[i];
				float t2 = (hi[i] - origin[i]) / dir[i];
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				tNear = Math.Max(tNear, t1);
				tFar = Math.Min(tFar, t2);
			}
			if (tFar < 0f || tNear > tFar)
				return false;
			distance = tNear;
			return true;
		}

		/// <summary>
		/// Grows the box to hold the point.
		/// </summary>
		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
				new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
		}

		/// <summary>
		/// Grows the box to hold the other box.
		/// </summary>
		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		public static bool operator ==(Bounds a, Bounds b)
		{
			return a.center == b.center && a.extents == b.extents;
		}

		public static bool operator !=(Bounds a, Bounds b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (!(other is Bounds))
				return false;
			Bounds o = (Bounds)other;
			return _center.Equals(o._center) && _extents.Equals(o._extents);
		}

		public override int GetHashCode()
		{
			return _center.GetHashCode() ^ (_extents.GetHashCode() << 2);
		}

		/// <summary>
		/// "Center: (0.0, 0.0, 0.0), Extents: (0.5, 0.5, 0.5)".
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", _center, _extents);
		}

		#endregion

		#region Private.

		private void SetMinMax(Vector3 lo, Vector3 hi)
		{
			_extents = (hi - lo) * 0.5f;
			_center = lo + _extents;
		}

		#endregion
	}
}
