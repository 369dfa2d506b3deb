using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sounds (Resources "Sounds/&lt;name&gt;") and music (Resources "Music/&lt;name&gt;") on AudioSources: on the
/// owner's GameObject for owned sounds, else on one GameObject kept across scenes. Each plays only
/// while its saved switch is on.
/// </summary>
public static class SoundManager
{
	#region Public.
	public static bool CanPlaySounds
	{
		get { return PlayerPrefs.GetInt(SOUNDS_KEY, 1) == 1; }
	}
	public static bool CanPlayMusic
	{
		get { return PlayerPrefs.GetInt(MUSIC_KEY, 1) == 1; }
	}

	/// <summary>
	/// Names of the sounds and music playing now.
	/// </summary>
	public static IEnumerable<string> playing
	{
		get
		{
			foreach (Channel c in _channels)
			{
				if (c.source != null && c.source.isPlaying)
					yield return c.name;
			}
		}
	}

	/// <summary>
	/// Applies the saved switches: whatever is switched off stops.
	/// </summary>
	public static void Init()
	{
		if (!CanPlaySounds)
			Stop(false);
		if (!CanPlayMusic)
			Stop(true);
	}

	public static void SwitchSounds(bool on)
	{
		Switch(SOUNDS_KEY, false, on);
	}

	public static void SwitchMusic(bool on)
	{
		Switch(MUSIC_KEY, true, on);
	}

	public static void ClearSounds()
	{
		Stop(false);
		Stop(true);
	}

	public static void PlaySound(string name, bool loop = false)
	{
		if (CanPlaySounds)
			Play(Host(), "Sounds/", name, loop, false);
	}

	public static void PlaySound(MonoBehaviour owner, string name, bool loop = false)
	{
		if (CanPlaySounds)
			Play(owner.gameObject, "Sounds/", name, loop, false);
	}

	/// <summary>
	/// fade asks for a fade-out; the stand-in audio has no volume ramp, so the sound stops at once.
	/// </summary>
	public static void StopSound(MonoBehaviour owner, string name, bool fade = false)
	{
		foreach (Channel c in _channels)
		{
			if (c.source != null && c.owner == owner.gameObject && c.name == name)
				c.source.Stop();
		}
	}

	/// <summary>
	/// restart plays the track from the start when it already plays; otherwise it goes on.
	/// </summary>
	public static void PlayMusic(string name, bool restart = false, bool loop = false)
	{
		if (!CanPlayMusic)
			return;

		Channel c = Find(Host(), name, true);
		if (c != null && c.source.isPlaying && !restart)
			return;
		Play(Host(), "Music/", name, loop, true);
	}

	/// <summary>
	/// fade asks for a fade-out; the track stops at once.
	/// </summary>
	public static void StopMusic(string name, bool fade = false)
	{
		Channel c = Find(Host(), name, true);
		if (c != null)
			c.source.Stop();
	}
	#endregion

	#region Private.
	private const string SOUNDS_KEY = "SoundsOn";
	private const string MUSIC_KEY = "MusicOn";

	/// <summary>
	/// One AudioSource reused for one name on one GameObject.
	/// </summary>
	private class Channel
	{
		public GameObject owner;
		public string name;
		public bool music;
		public AudioSource source;
	}

	private static List<Channel> _channels = new List<Channel>();
	private static GameObject _host;

	private static GameObject Host()
	{
		if (_host == null)
		{
			_host = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(_host);
		}
		return _host;
	}

	private static Channel Find(GameObject owner, string name, bool music)
	{
		// Channels of destroyed objects are dropped here.
		_channels.RemoveAll(c => c.source == null);
		return _channels.Find(c => c.owner == owner && c.name == name && c.music == music);
	}

	private static void Play(GameObject owner, string folder, string name, bool loop, bool music)
	{
		Channel c = Find(owner, name, music);
		if (c == null)
		{
			c = new Channel() { owner = owner, name = name, music = music, source = owner.AddComponent<AudioSource>() };
			_channels.Add(c);
		}
		c.source.clip = Resources.Load(folder + name) as AudioClip;
		c.source.loop = loop;
		c.source.Play();
	}

	/// <summary>
	/// Saves a switch; switched off, what it covers stops.
	/// </summary>
	private static void Switch(string key, bool music, bool on)
	{
		PlayerPrefs.SetInt(key, on ? 1 : 0);
		PlayerPrefs.Save();
		if (!on)
			Stop(music);
	}

	private static void Stop(bool music)
	{
		foreach (Channel c in _channels)
		{
			if (c.source != null && c.music == music)
				c.source.Stop();
		}
	}
	#endregion
}
