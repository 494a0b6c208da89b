// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
	/// <summary>Plays clips silently: isPlaying is true from Play until the clip's length has passed (or Stop), always while looping.</summary>
	public class AudioSource : Behaviour
	{
		float m_volume = 1f;
		[NonSerialized] bool m_playing;
		[NonSerialized] float m_startTime;

		public AudioClip clip { get; set; }
		public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
		public bool loop { get; set; }
		public bool isPlaying => m_playing && clip && (loop || Time.time - m_startTime < clip.length);

		public void Play()
		{
			m_playing = true;
			m_startTime = Time.time;
		}

		public void Stop() => m_playing = false;
	}
}
