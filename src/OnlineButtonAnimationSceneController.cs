/*
 * Plays an endless chain of button animations. Each coroutine pass picks one, plays it, waits its
 * returned duration and then starts a new coroutine. The count field drives the choice:
 * StartAnimation entries are played in order, each twice with the direction alternating, and once
 * they run out a random RandomAnimation entry is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineButtonAnimationSceneController : MonoBehaviour
{
    public OnlineButtonAnimationController[] StartAnimation;
    public OnlineButtonAnimationController[] RandomAnimation;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(AnimationCoroutine());
    }

    int count = 0;

    IEnumerator AnimationCoroutine()
    {
        bool Right = count % 2 == 1;
        // With count 0 the result is StartAnimation[0] played left, with count 1 StartAnimation[0]
        // played right (Play(false)), and with count 2 StartAnimation[1] played left.
        int index = Mathf.FloorToInt(count / 2f);
        OnlineButtonAnimationController anim = null;
        if (index < StartAnimation.Length)
            anim = StartAnimation[index];
        else
            anim = RandomAnimation[UnityEngine.Random.Range(0, RandomAnimation.Length)];
        float time = anim.Play(!Right);
        count++;
        yield return new WaitForSeconds(time);
        StartCoroutine(AnimationCoroutine());
    }
}
