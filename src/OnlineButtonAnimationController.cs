/*
 * Acts as a template for a one-shot Spine animation. Play clones it under the same parent at the
 * same position, sets the clone's direction and activates it, then returns duration so the caller
 * knows how long to wait. Each instance mirrors itself in Start from Left and clears its trails. A
 * Spine SkeletonAnimation found among its children is paused or resumed through timeScale.
 */
using UnityEngine;
using Spine.Unity;

public class OnlineButtonAnimationController : MonoBehaviour
{
    public Transform FlipTransform;
    public float duration = 1;
    [System.NonSerialized]
    public bool Left = true;

    SkeletonAnimation _SkeletonAnimation;
    SkeletonAnimation SkeletonAnimation
    {
        get
        {
            // The lookup includes inactive children and is cached after the first non-null result.
            if (_SkeletonAnimation == null)
                _SkeletonAnimation = GetComponentInChildren<SkeletonAnimation>(true);
            return _SkeletonAnimation;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Left gives a positive x scale and false mirrors it; Abs makes the result independent of
        // the prefab's own sign.
        transform.localScale = new Vector3((Left ? 1 : -1) * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        ClearTrail();
    }

    public float Play(bool Left)
    {
        var anim = Instantiate(this, transform.parent, false);
        anim.transform.position = transform.position;
        anim.Left = Left;
        // Activating the clone is what lets its Start run, which applies Left and clears the
        // trails.
        anim.gameObject.SetActive(true);
        return duration;
    }

    public void ClearTrail()
    {
        foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer>(true))
            trail.Clear();
    }

    public void StopAnimation()
    {
        SkeletonAnimation.timeScale = 0;
    }

    public void ResumeAnimation()
    {
        SkeletonAnimation.timeScale = 1;
    }

    public void Destroy()
    {
        // Destroys the whole GameObject, for example a clone made by Play.
        Destroy(gameObject);
    }
}
