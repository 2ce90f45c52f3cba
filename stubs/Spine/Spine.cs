// Stand-in for the Spine runtime (skeleton animation): components and animation state keep what is set; nothing is posed or drawn.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public Animation(string name, float duration) { this.name = name; this.duration = duration; }
		public string name { get; }
		public float duration { get; set; }
	}

	public class SkeletonData
	{
		readonly List<Animation> animations = new List<Animation>();
		// The skeleton's art is not here, so an animation it lacks comes back blank (duration 0), as missing art does elsewhere.
		public Animation FindAnimation(string animationName)
		{
			var found = animations.Find(a => a.name == animationName);
			if (found == null) animations.Add(found = new Animation(animationName, 0f));
			return found;
		}
	}

	public class Skeleton
	{
		public SkeletonData data = new SkeletonData();
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		public bool Loop { get; set; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Start, End, Complete;

		readonly SkeletonData data;
		public AnimationState(SkeletonData data) { this.data = data; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop };
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
		public float timeScale = 1f;
		public bool UseTimeScale = true;
		[NonSerialized] Spine.AnimationState state;
		public Spine.AnimationState AnimationState { get { return state ?? (state = new Spine.AnimationState(new SkeletonData())); } }
	}

	public class SkeletonGraphic : UnityEngine.MonoBehaviour
	{
		[NonSerialized] Skeleton skeleton;
		[NonSerialized] Spine.AnimationState state;
		public Skeleton Skeleton { get { return skeleton ?? (skeleton = new Skeleton()); } }
		public Spine.AnimationState AnimationState { get { return state ?? (state = new Spine.AnimationState(Skeleton.data)); } }
	}
}
