// Stand-in for the Unity engine's Quaternion math type, written for this project from the game's callers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rotation as a unit quaternion. Euler angles are in degrees and follow the engine's order:
	/// a rotation turns about Z first, then about X, then about Y.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		#region Public.

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>
		/// The Euler angles (degrees, each 0..360) that Euler turns back into this rotation.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
		}

		/// <summary>
		/// Turns b first, then a.
		/// </summary>
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		/// <summary>
		/// The point turned by the rotation.
		/// </summary>
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2(u x (u x v)), u being the vector part.
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>
		/// Turns z degrees about Z, then x about X, then y about Y.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AxisRotation(Vector3.up, y) * AxisRotation(Vector3.right, x) * AxisRotation(Vector3.forward, z);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float sqr = Dot(q, q);
			if (sqr < 1e-20f)
				return identity;
			return new Quaternion(-q.x / sqr, -q.y / sqr, -q.z / sqr, q.w / sqr);
		}

		/// <summary>
		/// Turns angle degrees about axis (any length).
		/// </summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n == Vector3.zero)
				return identity;
			return AxisRotation(n, angle);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>
		/// The rotation whose forward (Z) is along forward and whose up (Y) is as near to upwards as it
		/// can be. A zero forward gives identity.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
				return FromToRotation(Vector3.forward, f);
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		/// <summary>
		/// The shortest rotation that turns the direction fromDirection onto toDirection.
		/// </summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			if (a == Vector3.zero || b == Vector3.zero)
				return identity;
			float cos = Mathf.Clamp(Vector3.Dot(a, b), -1f, 1f);
			if (cos > 1f - 1e-6f)
				return identity;
			Vector3 axis;
			if (cos < -1f + 1e-6f)
			{
				axis = Vector3.Cross(a, Math.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up).normalized;
				return AxisRotation(axis, 180f);
			}
			axis = Vector3.Cross(a, b).normalized;
			return AxisRotation(axis, (float)Math.Acos(cos) * Mathf.Rad2Deg);
		}

		#endregion

		#region Private.

		/// <summary>
		/// Turn of the given degrees about a unit axis.
		/// </summary>
		private static Quaternion AxisRotation(Vector3 unitAxis, float degrees)
		{
			float half = degrees * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(half);
			return new Quaternion(unitAxis.x * s, unitAxis.y * s, unitAxis.z * s, (float)Math.Cos(half));
		}

		private static Quaternion Normalized(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < 1e-10f)
				return identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		/// <summary>
		/// The rotation that takes the X, Y and Z axes onto the given orthonormal right, up and forward.
		/// </summary>
		private static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			// Matrix with columns r, u, f; m[row][col].
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalized(q);
		}

		/// <summary>
		/// Inverse of Euler: reads x, y, z from the rotation matrix of Y * X * Z.
		/// </summary>
		private static Vector3 ToEuler(Quaternion q)
		{
			q = Normalized(q);
			double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
			double m02 = 2.0 * (qx * qz + qy * qw);
			double m10 = 2.0 * (qx * qy + qz * qw);
			double m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
			double m12 = 2.0 * (qy * qz - qx * qw);
			double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);
			double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
			double m20 = 2.0 * (qx * qz - qy * qw);

			double sinX = Math.Max(-1.0, Math.Min(1.0, -m12));
			double ex, ey, ez;
			ex = Math.Asin(sinX);
			if (Math.Abs(sinX) < 0.9999999)
			{
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			else
			{
				// Looking straight up or down: Y and Z turn about the same axis, so Z is taken as 0.
				ey = Math.Atan2(-m20, m00);
				ez = 0.0;
			}
			return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
		}

		private static float Wrap360(double radians)
		{
			double degrees = radians * (180.0 / Math.PI);
			degrees %= 360.0;
			if (degrees < 0.0)
				degrees += 360.0;
			float result = (float)degrees;
			return result >= 360f ? 0f : result;
		}

		#endregion
	}
}
