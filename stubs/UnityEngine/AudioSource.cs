// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plays clips (silently): isPlaying is true from Play until the clip's length has passed (or Stop), always while looping.
    /// </summary>
    public class AudioSource : Behaviour
    {
        #region Fields
        AudioClip m_clip;
        float m_volume = 1f;
        float m_pitch = 1f;
        bool m_loop;
        bool m_mute;
        bool m_playOnAwake = true;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_startTime;
        #endregion

        #region Properties
        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_pitch; }
            set { m_pitch = value; }
        }

        public bool loop
        {
            get { return m_loop; }
            set { m_loop = value; }
        }

        public bool mute
        {
            get { return m_mute; }
            set { m_mute = value; }
        }

        public bool playOnAwake
        {
            get { return m_playOnAwake; }
            set { m_playOnAwake = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_playing || !m_clip)
                    return false;
                return m_loop || Time.time - m_startTime < m_clip.length;
            }
        }
        #endregion

        #region Methods
        public void Play()
        {
            m_playing = true;
            m_startTime = Time.time;
        }

        public void Stop()
        {
            m_playing = false;
        }

        public void Pause()
        {
            m_playing = false;
        }

        public void UnPause()
        {
            m_playing = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
        #endregion
    }
}
