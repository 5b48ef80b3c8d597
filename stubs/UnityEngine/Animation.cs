// Stands in for Unity's legacy Animation, AnimationClip/State, Animator, AudioSource and AudioClip: they keep their clips and settings; a clip plays for zero seconds, sound is silent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		[SerializeField] List<string> m_ClipNames = new List<string>();
		[SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		[SerializeField] string m_LastPlayed;

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = m_ClipNames.IndexOf(newName);
			if (i >= 0)
				m_Clips[i] = clip;
			else
			{
				m_ClipNames.Add(newName);
				m_Clips.Add(clip);
			}
			m_States.Remove(newName);
		}

		public AnimationClip GetClip(string name)
		{
			int i = m_ClipNames.IndexOf(name);
			return i >= 0 ? m_Clips[i] : null;
		}

		// null when there is no clip of that name, as in Unity.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (m_States.TryGetValue(name, out state))
					return state;
				int i = m_ClipNames.IndexOf(name);
				if (i < 0)
					return null;
				state = new AnimationState();
				state.name = name;
				state.clip = m_Clips[i];
				return m_States[name] = state;
			}
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		// Clips play for zero seconds: done as soon as started.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			state.time = 0f;
			m_LastPlayed = animation;
			return true;
		}

		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Blend(string animation) { Play(animation); }

		public AnimationState PlayQueued(string animation)
		{
			Play(animation);
			return this[animation];
		}

		public void Stop() { }
		public bool IsPlaying(string name) { return false; }
		public bool isPlaying { get { return false; } }
	}

	public class Animator : Behaviour
	{
		[SerializeField] string m_State;

		public void Play(string stateName) { m_State = stateName; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		public AudioClip clip;
		public bool loop;

		// There is no sound device and no clip to play: nothing is ever playing.
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { }
	}

	public class AudioClip : Object { }
}
