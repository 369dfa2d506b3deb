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
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }

		/// <summary>
		/// Largest of the values; 0 when there are none.
		/// </summary>
		public static float Max(params float[] values)
		{
			if (values.Length == 0)
				return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] > m)
					m = values[i];
			return m;
		}

		public static int Max(params int[] values)
		{
			if (values.Length == 0)
				return 0;
			int m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] > m)
					m = values[i];
			return m;
		}

		/// <summary>
		/// Smallest of the values; 0 when there are none.
		/// </summary>
		public static float Min(params float[] values)
		{
			if (values.Length == 0)
				return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] < m)
					m = values[i];
			return m;
		}

		public static int Min(params int[] values)
		{
			if (values.Length == 0)
				return 0;
			int m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] < m)
					m = values[i];
			return m;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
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

		/// <summary>
		/// Where value lies between a and b, clamped to 0..1 (0 when a equals b).
		/// </summary>
		public static float InverseLerp(float a, float b, float value)
		{
			if (a == b)
				return 0f;
			return Clamp01((value - a) / (b - a));
		}

		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		/// <summary>
		/// 1 for zero or more, -1 below zero.
		/// </summary>
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		/// <summary>
		/// Nearest whole number; halves go to the even one.
		/// </summary>
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		/// <summary>
		/// True when a and b differ by less than a millionth of the larger (or a tiny absolute amount
		/// near zero).
		/// </summary>
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}

		/// <summary>
		/// t wrapped into 0..length.
		/// </summary>
		public static float Repeat(float t, float length)
		{
			return Clamp(t - Floor(t / length) * length, 0f, length);
		}

		/// <summary>
		/// t bouncing between 0 and length.
		/// </summary>
		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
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

		/// <summary>
		/// Shortest signed difference from current to target in degrees (-180..180).
		/// </summary>
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
				delta -= 360f;
			return delta;
		}

		#endregion
	}
}
