// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// Time, Input, Touch, Screen, SystemInfo.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Frame time, advanced by EngineHost.Frame.
	/// </summary>
	public static class Time
	{
		#region Public.
		/// <summary>
		/// Clock, input, screen and device values change only when the host sets them, not from a
		/// real clock or device.
		/// </summary>
		public static float time
		{
			get { return _time; }
		}

		public static float deltaTime
		{
			get { return _deltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return _unscaledDeltaTime; }
		}

		public static float smoothDeltaTime
		{
			get { return _smoothDeltaTime; }
		}

		public static int frameCount
		{
			get { return _frameCount; }
		}

		/// <summary>
		/// This property is read-only here, unlike Unity, where timeScale can be set; it stays at
		/// 1, so deltaTime equals the host's step.
		/// </summary>
		public static float timeScale
		{
			get { return _timeScale; }
		}
		#endregion

		#region Private.
		private static float _time;
		private static float _deltaTime;
		private static float _unscaledDeltaTime;
		private static float _smoothDeltaTime;
		private static int _frameCount;
		private static float _timeScale = 1f;

		internal static void Advance(float dt)
		{
			_unscaledDeltaTime = dt;
			_deltaTime = dt * _timeScale;
			_time += _deltaTime;
			_smoothDeltaTime = _frameCount == 0 ? _deltaTime : _smoothDeltaTime + (_deltaTime - _smoothDeltaTime) * 0.2f;
			_frameCount++;
		}

		internal static void Reset()
		{
			_time = 0f;
			_deltaTime = 0f;
			_unscaledDeltaTime = 0f;
			_smoothDeltaTime = 0f;
			_frameCount = 0;
			_timeScale = 1f;
		}
		#endregion
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>A finger on the screen (settable so the host can make them).</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Touches, joysticks, axes and buttons, as the host set them. The axes and buttons are those the
	/// project's input settings define; other names throw.
	/// </summary>
	public static class Input
	{
		#region Public.
		public static Touch[] touches
		{
			get { return (Touch[])_touches.Clone(); }
		}

		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static string[] GetJoystickNames()
		{
			return (string[])_joysticks.Clone();
		}

		public static float GetAxisRaw(string axisName)
		{
			if (!_axisNames.Contains(axisName))
			{
				throw new ArgumentException("No gamepad axis is named \"" + axisName + "\"; the axes are \"X axis\" to \"10th axis\".");
			}
			float v;
			return _axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButton(string buttonName)
		{
			if (!_buttonNames.Contains(buttonName))
			{
				throw new ArgumentException("No gamepad button is named \"" + buttonName + "\"; the buttons are \"joystick button 0\" to \"joystick button 19\".");
			}
			bool v;
			return _buttons.TryGetValue(buttonName, out v) && v;
		}
		#endregion

		#region Private.
		internal static Touch[] _touches = new Touch[0];
		/// <summary>Set when the host gives new touches, cleared once the frame has used them as the mouse.</summary>
		internal static bool _fresh;
		internal static string[] _joysticks = new string[0];
		internal static Dictionary<string, float> _axes = new Dictionary<string, float>();
		internal static Dictionary<string, bool> _buttons = new Dictionary<string, bool>();
		private static HashSet<string> _axisNames = new HashSet<string> { "X axis", "Y axis", "3rd axis", "4th axis", "5th axis", "6th axis", "7th axis", "8th axis", "9th axis", "10th axis" };
		private static HashSet<string> _buttonNames = ButtonNames();

		private static HashSet<string> ButtonNames()
		{
			HashSet<string> names = new HashSet<string>();
			for (int i = 0; i < 20; i++)
			{
				names.Add("joystick button " + i);
			}
			return names;
		}

		internal static void Reset()
		{
			_touches = new Touch[0];
			_fresh = false;
			_joysticks = new string[0];
			_axes.Clear();
			_buttons.Clear();
		}
		#endregion
	}

	public static class Screen
	{
		public static int width
		{
			get { return _width; }
		}

		public static int height
		{
			get { return _height; }
		}

		public static int sleepTimeout
		{
			get { return _sleepTimeout; }
			set { _sleepTimeout = value; }
		}

		/// <summary>
		/// The screen reports a fixed 1280 by 720 unless the host changes it, unlike Unity, which
		/// reports the real window size.
		/// </summary>
		internal static int _width = 1280;
		internal static int _height = 720;
		private static int _sleepTimeout = SleepTimeout.SystemSetting;

		internal static void Reset()
		{
			_width = 1280;
			_height = 720;
			_sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>Device figures; the host may set them.</summary>
	public static class SystemInfo
	{
		public static int graphicsPixelFillrate { get; set; }
		public static int graphicsShaderLevel { get; set; }
		public static int graphicsMemorySize { get; set; }
		public static int processorCount { get; set; }
		public static int systemMemorySize { get; set; }

		static SystemInfo()
		{
			Reset();
		}

		internal static void Reset()
		{
			// Scripts read these fixed figures unless the host changes them, unlike Unity, whose
			// SystemInfo values are read-only and describe the actual device.
			graphicsPixelFillrate = 4000;
			graphicsShaderLevel = 30;
			graphicsMemorySize = 512;
			processorCount = 4;
			systemMemorySize = 2048;
		}
	}
}
