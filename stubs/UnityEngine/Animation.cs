// Stand-in for Unity's legacy Animation, its clips and states, and the Animator: they keep which clips play and the
// parameters set; no pose is animated. A playing state's time runs on; one that is not Loop stops at its clip's end.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum QueueMode { CompleteOthers = 0 }
	public enum PlayMode { StopSameLayer = 0 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal bool playing, queued;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public int layer { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public WrapMode wrapMode { get; set; }
	}

	// A MonoBehaviour here (a Behaviour in Unity) so that the frame loop runs its Update.
	public class Animation : MonoBehaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
		}
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

		// Plays the state and stops the others on its layer.
		public bool Play(string animation)
		{
			var state = this[animation];
			if (state == null) return false;
			foreach (var s in states) if (s != state && s.layer == state.layer) Stop(s);
			state.playing = true;
			state.queued = false;
			return true;
		}
		// Starts the state once every other state has stopped.
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			var state = this[animation];
			if (state != null) state.queued = true;
			return state;
		}
		public void Stop() { foreach (var s in states) Stop(s); }
		public void Stop(string name) { var s = this[name]; if (s != null) Stop(s); }
		void Stop(AnimationState s) { s.playing = false; s.queued = false; s.time = 0f; }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.playing; }
		public void Rewind() { foreach (var s in states) s.time = 0f; }
		public void Sample() { }

		void Start()
		{
			var first = states.Find(s => s.clip == clip);
			if (playAutomatically && clip != null && first != null) Play(first.name);
		}

		void Update()
		{
			foreach (var s in states)
			{
				if (!s.playing) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.speed != 0f && s.time >= s.length && s.wrapMode != WrapMode.Loop) Stop(s);
			}
			var queued = states.Find(s => s.queued);
			if (queued != null && !states.Exists(s => s.playing && s != queued)) { queued.time = 0f; Play(queued.name); }
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		// A trigger is held as a set bool parameter.
		public void SetTrigger(string name) { bools[name] = true; }
	}

	// Unity's avatar bone description; held by a field only.
	public struct SkeletonBone
	{
		public string name;
	}
}
