// Stands in for Unity's engine API (UnityEngine.AudioSource, AudioClip, AudioListener): nothing sounds; a source
// reports playing for its clip's length on the audio clock (AudioSettings.dspTime).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_Length;

		// The stand-in's, for the start's placeholder clips.
		public AudioClip()
		{
		}

		// Settable in the stand-in, so that a placeholder clip has a length.
		public float length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float pan;
		public bool loop;
		public bool playOnAwake = true;
		public bool bypassEffects;
		public float dopplerLevel = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public int priority = 128;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Paused;
		[NonSerialized] double m_Start;
		[NonSerialized] float m_PausedAt;

		// Seconds into the clip.
		public float time
		{
			get
			{
				if (!m_Playing)
					return 0f;
				if (m_Paused)
					return m_PausedAt;
				float t = (float)Math.Max(0.0, AudioSettings.dspTime - m_Start);
				if (loop && clip != null && clip.length > 0f)
					t = t % clip.length;
				return t;
			}
			set
			{
				m_Start = AudioSettings.dspTime - value;
				m_PausedAt = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused || clip == null)
					return false;
				return loop || AudioSettings.dspTime < m_Start || AudioSettings.dspTime - m_Start < clip.length;
			}
		}

		// After Pause, Play goes on from where it stopped (Unity 4).
		public void Play()
		{
			if (m_Playing && m_Paused)
			{
				m_Paused = false;
				m_Start = AudioSettings.dspTime - m_PausedAt;
				return;
			}
			m_Playing = true;
			m_Paused = false;
			m_Start = AudioSettings.dspTime;
		}

		public void PlayScheduled(double time)
		{
			m_Playing = true;
			m_Paused = false;
			m_Start = time;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Pause()
		{
			if (!m_Playing || m_Paused)
				return;
			m_PausedAt = time;
			m_Paused = true;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		static bool s_Pause;

		public static bool pause
		{
			get { return s_Pause; }
			set { s_Pause = value; }
		}
	}
}
