// Stand-in for the Unity engine (UnityEngine): clip animation, particle systems and sound. No
// renderer and no sound device here: they keep time and state only, and sound is printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Clamp, Loop }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool enabled;
		public float speed = 1;
		public float time;
	}

	public class Animation : MonoBehaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string aName] { get { return states[aName]; } }

		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip };
		}

		public void CrossFade(string animation)
		{
			foreach (var pair in states) pair.Value.enabled = pair.Key == animation;
		}

		void Update()
		{
			foreach (AnimationState state in states.Values.Where(s => s.enabled))
			{
				state.time += state.speed * Time.deltaTime;
				if (state.clip.wrapMode == WrapMode.Loop) state.time = ((state.time % state.clip.length) + state.clip.length) % state.clip.length;
				else if (state.time >= state.clip.length || state.time <= 0)
				{
					state.time = state.time <= 0 ? 0 : state.clip.length;
					state.enabled = false;
				}
			}
		}
	}

	/// <summary>Emits for duration (again and again when looping); after Stop, or the end of a
	/// single run, it stays alive until its particles' lifetime runs out.</summary>
	public class ParticleSystem : MonoBehaviour
	{
		public float duration = 1;
		public float startLifetime = 1;
		public float startSize = 1;
		public bool loop;
		public float time;
		public bool isPlaying { get; private set; }
		float stoppedAt = float.MinValue;

		public void Play()
		{
			isPlaying = true;
			time = 0;
		}

		public void Stop()
		{
			if (isPlaying) stoppedAt = Time.time;
			isPlaying = false;
		}

		public bool IsAlive()
		{
			return isPlaying || Time.time - stoppedAt < startLifetime;
		}

		void Update()
		{
			if (!isPlaying) return;
			time += Time.deltaTime;
			if (time < duration) return;
			if (loop) time %= duration;
			else Stop();
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : MonoBehaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Debug.Log(string.Format("Sound: {0} at volume {1}", clip.name, volumeScale));
		}
	}
}
