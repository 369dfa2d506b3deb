// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// Animation, AnimationState, AnimationClip, AudioSource, AudioClip. Clips are lengths of time that play out.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		public float length
		{
			get { return _length; }
			set { _length = value; }
		}

		public WrapMode wrapMode
		{
			get { return _wrapMode; }
			set { _wrapMode = value; }
		}

		[SerializeField]
		private float _length = 1f;
		[SerializeField]
		private WrapMode _wrapMode;
	}

	/// <summary>One clip's playback in an Animation.</summary>
	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip == null ? 0f : clip.length; }
		}
	}

	/// <summary>
	/// Plays clips by name: time runs by deltaTime * speed; a clip that does not loop stops at its end
	/// (or at 0 when played backwards).
	/// </summary>
	public class Animation : Behaviour
	{
		#region Public.
		public AnimationClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return States.TryGetValue(name, out s) ? s : null;
			}
		}

		public bool Play()
		{
			return _clip != null && Play(_clip.name);
		}

		/// <summary>Plays that clip and stops the others; one already playing goes on from where it is.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState s in States.Values)
			{
				if (s != state)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			state.enabled = true;
			return true;
		}

		/// <summary>Plays that clip beside the others.</summary>
		public void Blend(string animation)
		{
			AnimationState state = this[animation];
			if (state != null)
			{
				state.enabled = true;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			_clips.Add(clip);
			_names.Add(newName);
			if (_states != null)
			{
				_states[newName] = NewState(clip, newName);
			}
		}
		#endregion

		#region Private.
		[SerializeField]
		private AnimationClip _clip;
		[SerializeField]
		private bool _playAutomatically = true;
		[SerializeField]
		private List<AnimationClip> _clips = new List<AnimationClip>();
		[SerializeField]
		private List<string> _names = new List<string>();
		private Dictionary<string, AnimationState> _states;

		/// <summary>A state per clip added, and the default clip under its own name.</summary>
		private Dictionary<string, AnimationState> States
		{
			get
			{
				if (_states == null)
				{
					_states = new Dictionary<string, AnimationState>();
					if (_clip != null)
					{
						_states[_clip.name] = NewState(_clip, _clip.name);
					}
					for (int i = 0; i < _clips.Count; i++)
					{
						_states[_names[i]] = NewState(_clips[i], _names[i]);
					}
				}
				return _states;
			}
		}

		private static AnimationState NewState(AnimationClip clip, string name)
		{
			AnimationState s = new AnimationState();
			s.clip = clip;
			s.name = name;
			s.wrapMode = clip == null ? WrapMode.Default : clip.wrapMode;
			return s;
		}

		internal override void EngineAwake()
		{
			if (_playAutomatically)
			{
				Play();
			}
		}

		internal override void EngineTick(float deltaTime)
		{
			if (_states == null || !enabled)
			{
				return;
			}
			foreach (AnimationState s in _states.Values)
			{
				if (!s.enabled)
				{
					continue;
				}
				s.time += deltaTime * s.speed;
				float len = s.length;
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
				{
					if (len > 0f)
					{
						s.time = ((s.time % len) + len) % len;
					}
				}
				else if (s.wrapMode != WrapMode.ClampForever && (s.speed > 0f && s.time >= len || s.speed < 0f && s.time <= 0f))
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}
		#endregion
	}

	public class AudioClip : Object
	{
		public float length
		{
			get { return _length; }
			set { _length = value; }
		}

		[SerializeField]
		private float _length = 1f;
	}

	/// <summary>Plays a clip for its length (in real time), or on and on when looping.</summary>
	public class AudioSource : Behaviour
	{
		#region Public.
		public AudioClip clip
		{
			get { return _clip; }
			set { _clip = value; }
		}

		public bool loop
		{
			get { return _loop; }
			set { _loop = value; }
		}

		public bool isPlaying
		{
			get { return _playing; }
		}

		public void Play()
		{
			if (_clip != null)
			{
				_playing = true;
				_time = 0f;
			}
		}

		public void Stop()
		{
			_playing = false;
			_time = 0f;
		}
		#endregion

		#region Private.
		[SerializeField]
		private AudioClip _clip;
		[SerializeField]
		private bool _loop;
		[SerializeField]
		private bool _playOnAwake = true;
		private bool _playing;
		private float _time;

		internal override void EngineAwake()
		{
			if (_playOnAwake && enabled)
			{
				Play();
			}
		}

		internal override void EngineTick(float deltaTime)
		{
			if (!_playing || _clip == null)
			{
				return;
			}
			_time += Time.unscaledDeltaTime;
			if (_time >= _clip.length)
			{
				if (_loop && _clip.length > 0f)
				{
					_time %= _clip.length;
				}
				else
				{
					Stop();
				}
			}
		}
		#endregion
	}
}
