// Stand-in for the Unity engine's Vector2 math type, written for this project from the game's callers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A 2D vector (screen points, touch deltas, stick directions).
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		#region Public.

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		/// <summary>
		/// Unit vector in the same direction; zero when the vector is too short to have one.
		/// </summary>
		public Vector2 normalized
		{
			get
			{
				Vector2 v = this;
				v.Normalize();
				return v;
			}
		}

		public void Normalize()
		{
			float m = magnitude;
			if (m > 1e-5f)
				this = this / m;
			else
				this = zero;
		}

		public static float Dot(Vector2 a, Vector2 b)
		{
			return a.x * b.x + a.y * b.y;
		}

		/// <summary>
		/// Unsigned angle between the two directions in degrees (0..180).
		/// </summary>
		public static float Angle(Vector2 from, Vector2 to)
		{
			return Vector3.Angle(from, to);
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>
		/// Linear blend with t clamped to 0..1.
		/// </summary>
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

		/// <summary>
		/// Drops z.
		/// </summary>
		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		/// <summary>
		/// z becomes 0.
		/// </summary>
		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		#endregion
	}
}
