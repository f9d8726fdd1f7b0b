// Stands in for Unity's engine API (UnityEngine.Animation, AnimationClip, Animator, AnimationCurve, Keyframe,
// ParticleSystem): nothing moves; an Animation reports playing for its clip's length in game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		float m_Length;

		public AnimationClip()
		{
		}

		// Settable in the stand-in, so that a placeholder clip has a length.
		public float length
		{
			get { return m_Length; }
			set { m_Length = value; }
		}
	}

	public sealed class Animation : Behaviour
	{
		AnimationClip m_Clip;
		List<string> m_Names = new List<string>();
		List<AnimationClip> m_Clips = new List<AnimationClip>();
		[NonSerialized] AnimationClip m_Playing;
		[NonSerialized] float m_Start;
		[NonSerialized] string m_Played;

		// The stand-in's own: the name of the clip played last (null before any), which the start's show prints.
		public string playedClip
		{
			get { return m_Played; }
		}

		// The default clip, played by Play().
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Names.Add(newName);
			m_Clips.Add(clip);
		}

		AnimationClip Find(string name)
		{
			for (int i = m_Names.Count - 1; i >= 0; i--)
			{
				if (m_Names[i] == name)
					return m_Clips[i];
			}
			return null;
		}

		public bool isPlaying
		{
			get
			{
				if (m_Playing == null)
					return false;
				return Time.time - m_Start < m_Playing.length;
			}
		}

		public bool Play()
		{
			if (m_Clip == null)
				return false;
			m_Playing = m_Clip;
			m_Played = m_Clip.name;
			m_Start = Time.time;
			return true;
		}

		// A clip it does not have plays nothing.
		public bool Play(string animation)
		{
			AnimationClip found = Find(animation);
			if (found == null)
				return false;
			m_Playing = found;
			m_Played = animation;
			m_Start = Time.time;
			return true;
		}

		public void Rewind(string name)
		{
			if (m_Playing != null && Find(name) == m_Playing)
				m_Start = Time.time;
		}

		public void Stop()
		{
			m_Playing = null;
		}

		public void Stop(string name)
		{
			if (m_Playing != null && Find(name) == m_Playing)
				m_Playing = null;
		}
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName)
		{
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	// Evaluated linearly between its keys (Unity's tangents are not kept), clamped at both ends.
	[Serializable]
	public sealed class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1];
					Keyframe b = keys[i];
					float span = b.time - a.time;
					return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 5f;
		public float time;
		public bool enableEmission = true;
		[NonSerialized] bool m_Playing;

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Clear()
		{
			time = 0f;
		}

		public void Emit(int count)
		{
		}
	}
}
