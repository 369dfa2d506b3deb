// Stand-in for the Unity engine's Mathf helpers, written for this project from the game's callers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float math in the engine's names.
	/// </summary>
	public static class Mathf
	{
		#region Public.

		public const float PI = (float)Math.PI;
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);
		public const float Infinity = float.PositiveInfinity;
		/// <summary>
		/// The smallest positive float.
		/// </summary>
		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }

		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		/// <summary>
		/// a + (b - a) * t with t clamped to 0..1.
		/// </summary>
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

		/// <summary>
		/// 1 for zero or more, -1 below zero.
		/// </summary>
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		/// <summary>
		/// True when a and b differ by less than a millionth of the larger (or a tiny absolute amount
		/// near zero).
		/// </summary>
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}

		/// <summary>
		/// current moved towards target by at most maxDelta.
		/// </summary>
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Sign(target - current) * maxDelta;
		}

		#endregion
	}
}
