/*
 * Waits `time` seconds of unscaled real time after Start, invokes onTimeFinished once, and then
 * removes only this component, so its GameObject stays in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DelayCallback : MonoBehaviour
{
    public float time = 1;

    public UnityEvent onTimeFinished = new UnityEvent();

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(callback(time));
    }

    IEnumerator callback(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        onTimeFinished.Invoke();

        Destroy(this);
    }
}
