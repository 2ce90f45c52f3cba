/*
 * Forwards Spine animation-state events to UnityEvents that can be wired in the Inspector. Awake
 * copies UseTimeScale onto the animation, and Start subscribes to the start, complete and end
 * events. The track entry is discarded, so listeners cannot tell which track fired.
 */
using UnityEngine;
using UnityEngine.Events;

public class SpineAnimationEvent : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation Anim;
    public UnityEvent OnAnimationStart = new UnityEvent();
    public UnityEvent OnAnimationComplete = new UnityEvent();
    public UnityEvent OnAnimationFinish = new UnityEvent();
    public bool UseTimeScale = true;

    private void Awake()
    {
        Anim.UseTimeScale = UseTimeScale;
    }

    private void Start()
    {
        // Subscribed in Start, so events raised before Start are not forwarded.
        Anim.AnimationState.Start += (Spine.TrackEntry trackEntry) => { OnAnimationStart.Invoke(); };
        Anim.AnimationState.Complete += (Spine.TrackEntry trackEntry) => { OnAnimationComplete.Invoke(); };
        Anim.AnimationState.End += (Spine.TrackEntry trackEntry) => { OnAnimationFinish.Invoke(); };
    }
}
