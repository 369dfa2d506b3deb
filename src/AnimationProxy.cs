using UnityEngine;

/// <summary>
/// Plays the clips of the Animation component on its object by name. When a clip has run its
/// length (divided by the speed) it sends OnAnimEnded to its GameObject. REVERSE plays the clip
/// from its end back to its start.
/// </summary>
public class AnimationProxy : MonoBehaviour
{
	#region Public.
	public bool isPlaying
	{
		get { return _isPlaying; }
	}

	public void playClip(string clipName)
	{
		playClip(clipName, 1f, AnimPlayMode.FORWARD);
	}

	public void playClip(string clipName, AnimPlayMode mode)
	{
		playClip(clipName, 1f, mode);
	}

	public void playClip(string clipName, float speed, AnimPlayMode mode)
	{
		Animation anim = GetComponent<Animation>();
		AnimationState state = anim[clipName];

		// A reversed clip starts at its end and runs with a negative speed.
		state.speed = mode == AnimPlayMode.REVERSE ? -speed : speed;
		state.time = mode == AnimPlayMode.REVERSE ? state.length : 0f;
		anim.Play(clipName);

		// A looping clip plays on and never ends.
		_timeLeft = state.wrapMode == WrapMode.Loop ? float.PositiveInfinity : state.length / speed;
		_isPlaying = true;
	}
	#endregion

	#region Private.
	private bool _isPlaying;
	private float _timeLeft;
	#endregion

	#region Behaviour.
	private void Update()
	{
		if (!_isPlaying)
		{
			return;
		}

		_timeLeft -= Time.deltaTime;
		if (_timeLeft <= 0f)
		{
			_isPlaying = false;
			gameObject.SendMessage("OnAnimEnded", SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
