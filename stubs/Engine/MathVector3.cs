// Stand-in for the Unity engine's Vector3 math type, written for this project from the game's callers.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A 3D vector: positions, directions, scales and Euler angles.
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		#region Public.

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		/// <summary>
		/// Unit vector in the same direction; zero when the vector is too short to have one.
		/// </summary>
		public Vector3 normalized { get { return Normalize(this); } }

		public void Normalize()
		{
			this = Normalize(this);
		}

		public static Vector3 Normalize(Vector3 v)
		{
			float m = v.magnitude;
			return m > 1e-5f ? v / m : zero;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		/// <summary>
		/// Left-handed as the engine's axes: Cross(right, up) = forward.
		/// </summary>
		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>
		/// Unsigned angle between the two directions in degrees (0..180).
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			float denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1e-15f)
				return 0f;
			float cos = Mathf.Clamp(Dot(from, to) / denominator, -1f, 1f);
			return (float)Math.Acos(cos) * Mathf.Rad2Deg;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>
		/// Linear blend with t clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>
		/// Treats both as directions: the direction turns through the angle between them in proportion
		/// to t (clamped) while the length blends linearly from one length to the other.
		/// </summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			float lengthA = a.magnitude;
			float lengthB = b.magnitude;
			if (lengthA < 1e-5f || lengthB < 1e-5f)
				return Lerp(a, b, t);
			Vector3 dirA = a / lengthA;
			Vector3 dirB = b / lengthB;
			float length = lengthA + (lengthB - lengthA) * t;
			float cos = Mathf.Clamp(Dot(dirA, dirB), -1f, 1f);
			if (cos > 1f - 1e-6f)
				return Lerp(dirA, dirB, t).normalized * length;
			float angle = (float)Math.Acos(cos);
			Vector3 axis = cos < -1f + 1e-6f ? AnyPerpendicular(dirA) : Cross(dirA, dirB).normalized;
			return RotateAround(dirA, axis, angle * t) * length;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			if (distance <= maxDistanceDelta || distance == 0f)
				return target;
			return current + toTarget / distance * maxDistanceDelta;
		}

		/// <summary>
		/// Turns the direction of current towards target by at most maxRadiansDelta (never past it;
		/// a negative value turns away, at most until it points opposite) and moves its length towards
		/// target's by at most maxMagnitudeDelta.
		/// </summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float lengthCurrent = current.magnitude;
			float lengthTarget = target.magnitude;
			if (lengthCurrent < 1e-5f || lengthTarget < 1e-5f)
				return MoveTowards(current, target, maxMagnitudeDelta);
			Vector3 dirCurrent = current / lengthCurrent;
			Vector3 dirTarget = target / lengthTarget;
			float cos = Mathf.Clamp(Dot(dirCurrent, dirTarget), -1f, 1f);
			if (cos > 1f - 1e-6f)
				return MoveTowards(current, target, maxMagnitudeDelta);
			float angle = (float)Math.Acos(cos);
			Vector3 axis = cos < -1f + 1e-6f ? AnyPerpendicular(dirCurrent) : Cross(dirCurrent, dirTarget).normalized;
			float turn = Mathf.Clamp(maxRadiansDelta, angle - Mathf.PI, angle);
			float length = Mathf.MoveTowards(lengthCurrent, lengthTarget, maxMagnitudeDelta);
			return RotateAround(dirCurrent, axis, turn) * length;
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Mathf.Infinity, Time.deltaTime);
		}

		/// <summary>
		/// Moves current towards target like a critically damped spring that takes about smoothTime
		/// to get there, carrying currentVelocity between calls; never overshoots the target.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			if (deltaTime <= 0f)
				return current;
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			// Cheap approximation of exp(-omega * deltaTime).
			float k = omega * deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);

			Vector3 offset = ClampMagnitude(current - target, maxSpeed * smoothTime);
			Vector3 goal = current - offset;
			Vector3 push = (currentVelocity + offset * omega) * deltaTime;
			currentVelocity = (currentVelocity - push * omega) * decay;
			Vector3 result = goal + (offset + push) * decay;

			// Past the real target: stop on it.
			if (Dot(target - current, result - target) > 0f)
			{
				result = target;
				currentVelocity = zero;
			}
			return result;
		}

		/// <summary>
		/// The part of v along onNormal.
		/// </summary>
		public static Vector3 Project(Vector3 v, Vector3 onNormal)
		{
			float sqr = onNormal.sqrMagnitude;
			if (sqr < 1e-15f)
				return zero;
			return onNormal * (Dot(v, onNormal) / sqr);
		}

		/// <summary>
		/// Mirrors direction off the plane whose (unit) normal is given.
		/// </summary>
		public static Vector3 Reflect(Vector3 direction, Vector3 normal)
		{
			return direction - normal * (2f * Dot(normal, direction));
		}

		public static Vector3 ClampMagnitude(Vector3 v, float maxLength)
		{
			float sqr = v.sqrMagnitude;
			if (sqr > maxLength * maxLength)
				return v / (float)Math.Sqrt(sqr) * maxLength;
			return v;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		/// <summary>
		/// Equal when the points are closer than 1e-5.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return (a - b).sqrMagnitude < 1e-5f * 1e-5f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (!(other is Vector3))
				return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		/// <summary>
		/// "(1.0, 2.0, 3.0)": one decimal.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

		#endregion

		#region Private.

		/// <summary>
		/// Turns v about the unit axis by the angle in radians (Rodrigues' formula).
		/// </summary>
		private static Vector3 RotateAround(Vector3 v, Vector3 axis, float radians)
		{
			float cos = (float)Math.Cos(radians);
			float sin = (float)Math.Sin(radians);
			return v * cos + Cross(axis, v) * sin + axis * (Dot(axis, v) * (1f - cos));
		}

		/// <summary>
		/// Some unit vector perpendicular to the unit vector v.
		/// </summary>
		private static Vector3 AnyPerpendicular(Vector3 v)
		{
			Vector3 other = Math.Abs(v.x) < 0.9f ? right : up;
			return Cross(v, other).normalized;
		}

		#endregion
	}
}
