/*
 * Plays a character's skill animation on a repeating random delay, returning to idle after each
 * play, and hides the graphic while the object is off to the side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.Serialization;

public class ShopCharacterAnimationImageController : MonoBehaviour
{
    public Transform MainGrapic;
    public SkeletonGraphic SkeletonGraphic;
    public Vector2 SkillDelayTime = new Vector2(2, 7);
    public string IdleKey = "iddle";
    public float SkillTime = 0;
    public string SkillKey = "skill";

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnEnable()
    {
        // Each enable starts a new loop; by default the first skill plays after a random 2 to 7
        // seconds.
        StartCoroutine(PlaySkill(UnityEngine.Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }

    // Update is called once per frame
    void Update()
    {
        // At x = 600 or x = -600 the graphic is hidden, while at x = 300 it shows.
        MainGrapic.gameObject.SetActive(Mathf.Abs(transform.position.x) < 500);
    }

    IEnumerator PlaySkill(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        var trackEntry = SkeletonGraphic.AnimationState.SetAnimation(0, SkillKey, false);
        // A SkillTime of zero or less uses the animation's own length. Real-time waits keep the
        // loop running even when the time scale is 0.
        yield return new WaitForSecondsRealtime(SkillTime <= 0
            ? SkeletonGraphic.Skeleton.data.FindAnimation(SkillKey).duration
            : SkillTime);
        var iddleTrackEntry = SkeletonGraphic.AnimationState.SetAnimation(0, IdleKey, true);

        // The loop restarts itself with a new random delay instead of looping in place.
        StartCoroutine(PlaySkill(UnityEngine.Random.Range(SkillDelayTime.x, SkillDelayTime.y)));
    }
}
