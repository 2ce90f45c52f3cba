/*
 * Plays a one-shot blood particle burst: on start it configures the child particle system from the
 * public fields, plays it, and destroys its own object after the burst and its particles can have
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BloodController : MonoBehaviour
{
    /// <summary>
    /// These are not serialized, so the spawning code must set them before Start runs; angle tilts
    /// the burst around X.
    /// </summary>
    [System.NonSerialized] public float angle = 0;
    [System.NonSerialized] public float duration = 1;
    [System.NonSerialized] public float lifeTime = 5;
    [System.NonSerialized] public float rateOverTimeScale = 1;

    private ParticleSystem particle;

    // Use this for initialization
    void Start()
    {
        particle = transform.Find("BloodParticleSystem").GetComponent<ParticleSystem>();
        particle.Stop();

        var emission = particle.emission;
        emission.rateOverTime = emission.rateOverTime.constant * rateOverTimeScale;

        var mainModule = particle.main;
        mainModule.duration = duration;
        mainModule.startLifetime = lifeTime;

        particle.transform.rotation = Quaternion.Euler(-angle, particle.transform.eulerAngles.y, particle.transform.eulerAngles.z);
        particle.Play();

        // Waiting duration plus lifetime, 1 + 5 = 6 seconds by default, lets particles emitted at
        // the very end expire first.
        StartCoroutine(autoDestroy(duration + lifeTime));
    }

    IEnumerator autoDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }

    void enableCollision(bool enable)
    {
        var collisionModule = particle.collision;
        collisionModule.enabled = false;
    }
}
