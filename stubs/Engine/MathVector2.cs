// Stand-in for the Unity engine's Vector2 math type, written for this project from the game's callers.
using System;
using System.Globalization;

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
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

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
			float denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1e-15f)
				return 0f;
			float cos = Mathf.Clamp(Dot(from, to) / denominator, -1f, 1f);
			return (float)Math.Acos(cos) * Mathf.Rad2Deg;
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
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

		/// <summary>
		/// Equal when the points are closer than 1e-5.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b)
		{
			return (a - b).sqrMagnitude < 1e-5f * 1e-5f;
		}

		public static bool operator !=(Vector2 a, Vector2 b)
		{
			return !(a == b);
		}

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

		public override bool Equals(object other)
		{
			if (!(other is Vector2))
				return false;
			Vector2 v = (Vector2)other;
			return x.Equals(v.x) && y.Equals(v.y);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}

		/// <summary>
		/// "(1.0, 2.0)": one decimal.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}

		#endregion
	}
}
