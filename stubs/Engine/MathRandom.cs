// Stand-in for the Unity engine's Random helpers, written for this project from the game's callers.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Random numbers from one shared generator; setting seed restarts it, so runs repeat.
	/// </summary>
	public static class Random
	{
		private static System.Random _generator = new System.Random();
		private static int _seed;

		#region Public.

		/// <summary>
		/// Restarts the generator from this seed.
		/// </summary>
		public static int seed
		{
			get { return _seed; }
			set
			{
				_seed = value;
				_generator = new System.Random(value);
			}
		}

		/// <summary>
		/// 0..1, both ends included.
		/// </summary>
		public static float value
		{
			get { return (float)(_generator.Next(0, 16777217) / 16777216.0); }
		}

		/// <summary>
		/// min..max, both ends included.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>
		/// min up to but not including max; min when max is not above it.
		/// </summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return _generator.Next(min, max);
		}

		/// <summary>
		/// A point evenly spread inside the circle of radius 1.
		/// </summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = _generator.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(_generator.NextDouble());
				return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
			}
		}

		#endregion
	}
}
