using UnityEngine;

public static class TouchExtensions
{
	/// <summary>
	/// Copies the engine's touch into the game's record; prevPos is where this finger was on the
	/// previous frame.
	/// </summary>
	public static iPhoneTouch ToEmulTouch(this Touch t, Vector2 prevPos)
	{
		iPhoneTouch res = new iPhoneTouch();
		res.position = t.position;
		res.prevPosition = prevPos;
		res.deltaPosition = t.deltaPosition;

		switch (t.phase)
		{
			case TouchPhase.Began: res.phase = iPhoneTouchPhase.Began; break;
			case TouchPhase.Moved: res.phase = iPhoneTouchPhase.Moved; break;
			case TouchPhase.Stationary: res.phase = iPhoneTouchPhase.Stationary; break;
			case TouchPhase.Ended: res.phase = iPhoneTouchPhase.Ended; break;
			default: res.phase = iPhoneTouchPhase.Canceled; break;
		}

		return res;
	}
}
