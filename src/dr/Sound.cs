using UnityEngine;

namespace dr
{
	/// <summary>
	/// Music and sound playback through a hidden "@sound" object kept across scenes. The settings live in the local
	/// prefs ("sound.musicEnabled", "sound.soundEnabled", "sound.musicVolume", "sound.soundVolume"), read at first use.
	/// </summary>
	public static class Sound
	{
		#region Settings

		public static bool musicEnabled
		{
			get { Load(); return m_musicEnabled; }
			set
			{
				Load();
				m_musicEnabled = value;
				prefs.SetBool(value, "musicEnabled");
				if (!value)
					StopPlayback();
				else if (!m_musicPlaying && m_musicClip)
					StartMusic(0f);
			}
		}

		public static bool soundEnabled
		{
			get { Load(); return m_soundEnabled; }
			set { Load(); m_soundEnabled = value; prefs.SetBool(value, "soundEnabled"); }
		}

		public static float musicVolume
		{
			get { Load(); return m_musicVolume; }
			set { Load(); m_musicVolume = value; prefs.SetFloat(value, "musicVolume"); ApplyMusicVolume(); }
		}

		public static float soundVolume
		{
			get { Load(); return m_soundVolume; }
			set { Load(); m_soundVolume = value; prefs.SetFloat(value, "soundVolume"); }
		}

		#endregion

		#region Playback

		/// <summary>
		/// Started, not stopped, and the source still plays (a clip without loop ends).
		/// </summary>
		public static bool isMusicPlaying { get { return m_musicPlaying && m_music.isPlaying; } }

		/// <summary>
		/// Starts the music, fading it in over crossfade seconds. With music disabled it is kept and starts when
		/// music is enabled.
		/// </summary>
		public static void PlayMusic(AudioClip clip, bool loop, float crossfade)
		{
			m_musicClip = clip;
			m_musicLoop = loop;
			if (musicEnabled && clip)
				StartMusic(crossfade);
		}

		/// <summary>
		/// Fades the music out over fadeTime seconds, then stops it.
		/// </summary>
		public static void FadeMusic(float fadeTime)
		{
			if (!m_musicPlaying)
				return;
			if (fadeTime <= 0f)
			{
				StopMusic();
				return;
			}
			m_levelTarget = 0f;
			m_fadeSpeed = 1f / fadeTime;
		}

		public static void StopMusic()
		{
			m_musicClip = null;
			StopPlayback();
		}

		public static void PlaySound(AudioClip clip)
		{
			if (!soundEnabled || !clip)
				return;
			CreateSources();
			m_sound.clip = clip;
			m_sound.volume = m_soundVolume;
			m_sound.Play();
		}

		/// <summary>
		/// Advances the music fades (each frame, by the real frame time).
		/// </summary>
		public static void ManualUpdate(float deltaTime)
		{
			if (!m_musicPlaying || m_level == m_levelTarget)
				return;

			float step = m_fadeSpeed * deltaTime;
			m_level = m_level < m_levelTarget ? Mathf.Min(m_levelTarget, m_level + step) : Mathf.Max(m_levelTarget, m_level - step);
			ApplyMusicVolume();

			if (m_level <= 0f && m_levelTarget <= 0f)
				StopMusic();
		}

		#endregion

		#region Private

		static PlayerPreferences.Prefs prefs { get { return App.prefs.GetLocalPrefs("sound"); } }

		static bool m_loaded = false;
		static bool m_musicEnabled = true;
		static bool m_soundEnabled = true;
		static float m_musicVolume = 1f;
		static float m_soundVolume = 1f;

		static AudioSource m_music = null;
		static AudioSource m_sound = null;
		static AudioClip m_musicClip = null;
		static bool m_musicLoop = true;
		static bool m_musicPlaying = false;

		// music fade: volume factor, its target and its change per second
		static float m_level = 1f;
		static float m_levelTarget = 1f;
		static float m_fadeSpeed = 0f;

		/// <summary>
		/// Missing settings keep their defaults: enabled, full volume.
		/// </summary>
		static void Load()
		{
			if (m_loaded)
				return;
			m_loaded = true;

			PlayerPreferences.Prefs p = prefs;
			if (p.HasKey("musicEnabled")) m_musicEnabled = p.GetBool("musicEnabled");
			if (p.HasKey("soundEnabled")) m_soundEnabled = p.GetBool("soundEnabled");
			if (p.HasKey("musicVolume")) m_musicVolume = p.GetFloat("musicVolume");
			if (p.HasKey("soundVolume")) m_soundVolume = p.GetFloat("soundVolume");
		}

		static void CreateSources()
		{
			if (m_music)
				return;

			GameObject go = new GameObject("@sound");
			Object.DontDestroyOnLoad(go);
			m_music = go.AddComponent<AudioSource>();
			m_sound = go.AddComponent<AudioSource>();
		}

		static void StartMusic(float crossfade)
		{
			CreateSources();
			m_music.clip = m_musicClip;
			m_music.loop = m_musicLoop;
			m_level = crossfade > 0f ? 0f : 1f;
			m_levelTarget = 1f;
			m_fadeSpeed = crossfade > 0f ? 1f / crossfade : 0f;
			ApplyMusicVolume();
			m_music.Play();
			m_musicPlaying = true;
		}

		static void StopPlayback()
		{
			if (m_music)
				m_music.Stop();
			m_musicPlaying = false;
		}

		static void ApplyMusicVolume()
		{
			if (m_music)
				m_music.volume = m_musicVolume * m_level;
		}

		#endregion
	}
}
