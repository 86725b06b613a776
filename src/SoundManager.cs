using UnityEngine;

/// <summary>
/// Callback with no arguments.
/// </summary>
public delegate void SoundManagerCallback();

/// <summary>
/// Plays the sounds of the current scene's SoundList. An id indexes that table and plays on the AudioSource kept for
/// it, so the channel returned is the id itself (-1 when the id has no clip: nothing plays).
/// </summary>
public static class SoundManager
{
	private static SoundProp[] props = new SoundProp[0];
	private static AudioSource[] sources = new AudioSource[0];
	private static int[] volumes = new int[0];
	private static float fxVolume = 1f, musicVolume = 1f, globalPitch = 1f, fade = 1f;
	private static AudioSource music;
	private static Runner runner;

	public static float FxVolume { get { return fxVolume; } set { fxVolume = value; Apply(); } }
	public static float MusicVolume { get { return musicVolume; } set { musicVolume = value; Apply(); } }
	public static float GlobalPitch { get { return globalPitch; } set { globalPitch = value; Apply(); } }

	/// <summary>
	/// The scene's table (SoundList.Awake); an entry with no source waits for the scene's SMAudioSource.
	/// </summary>
	public static void SetList(SoundProp[] list, AudioSource[] listSources)
	{
		props = list;
		sources = listSources;
		volumes = new int[list.Length];
	}

	public static void SetSource(int id, AudioSource source)
	{
		sources[id] = source;
	}

	public static int PlaySound(int id)
	{
		return PlaySound(id, 100);
	}

	/// <summary>
	/// volume in percent of the entry's own volume.
	/// </summary>
	public static int PlaySound(int id, int volume)
	{
		AudioSource s = Source(id);
		if (s == null)
			return -1;
		volumes[id] = volume;
		s.loop = props[id].loop;
		Set(id);
		s.Play();
		return id;
	}

	public static bool IsPlayingSound(int channel)
	{
		AudioSource s = Source(channel);
		return s != null && s.isPlaying;
	}

	/// <summary>
	/// Stops the music playing before; onStop is called when a music that does not loop ends.
	/// </summary>
	public static void PlayMusic(int id)
	{
		PlayMusic(id, null);
	}

	public static void PlayMusic(int id, SoundManagerCallback onStop)
	{
		if (music != null)
			music.Stop();
		music = Source(id);
		PlaySound(id);
		Run().musicStop = onStop;
	}

	public static void StopAllSounds()
	{
		foreach (AudioSource s in sources)
			if (s != null)
				s.Stop();
		if (runner != null)
			runner.musicStop = null;
	}

	/// <summary>
	/// Every channel goes down to silence over seconds and stops; done is called from a later frame.
	/// </summary>
	public static void FadeOutAll(float seconds, SoundManagerCallback done)
	{
		Runner r = Run();
		r.start = Time.time;
		r.length = seconds;
		r.done = done;
	}

	private static AudioSource Source(int id)
	{
		return id >= 0 && id < sources.Length && sources[id] != null && sources[id].clip != null ? sources[id] : null;
	}

	private static void Set(int id)
	{
		SoundProp p = props[id];
		sources[id].volume = p.volume * volumes[id] / 10000f * (p.type == SndType.SND_MUSIC ? musicVolume : fxVolume) * fade;
		sources[id].pitch = p.pitch * globalPitch;
	}

	private static void Apply()
	{
		for (int i = 0; i < sources.Length; i++)
			if (Source(i) != null)
				Set(i);
	}

	private static Runner Run()
	{
		if (runner == null)
		{
			GameObject go = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		return runner;
	}

	/// <summary>
	/// Hidden object kept between scenes: watches the music's end and runs the fade each frame.
	/// </summary>
	private class Runner : MonoBehaviour
	{
		public float start, length;
		public SoundManagerCallback done, musicStop;

		private void Update()
		{
			if (musicStop != null && music != null && !music.isPlaying)
			{
				SoundManagerCallback stopped = musicStop;
				musicStop = null;
				stopped();
			}
			if (done != null)
			{
				float t = Time.time - start;
				if (t < length)
				{
					fade = 1f - t / length;
					Apply();
					return;
				}
				StopAllSounds();
				fade = 1f;
				SoundManagerCallback finished = done;
				done = null;
				finished();
			}
		}
	}
}
