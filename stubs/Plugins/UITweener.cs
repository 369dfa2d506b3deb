// Stand-in for the NGUI plugin's tween base class (UITweener), written for this project from the game's
// callers (AdvancedTweener).
using UnityEngine;

/// <summary>
/// Plays a tween once over duration seconds: each frame OnUpdate gets the factor going 0..1; at the end
/// the tween disables itself and sends callWhenFinished to eventReceiver.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	#region Public.

	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	/// <summary>
	/// Gets the T on go (adding one if it has none), restarts it from factor 0 over duration and enables
	/// it. The finish callback is cleared: the caller sets its own.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp._factor = 0f;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}

	#endregion

	#region Private.

	private float _factor;

	/// <summary>
	/// Applies the tween at factor (0 = start, 1 = end).
	/// </summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	private void Update()
	{
		_factor = duration > 0f ? _factor + Time.deltaTime / duration : 1f;
		bool isFinished = _factor >= 1f;
		if (isFinished)
			_factor = 1f;
		OnUpdate(_factor, isFinished);
		if (isFinished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}

	#endregion
}
