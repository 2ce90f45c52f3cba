/*
 * Plays an impact clip on 2D collisions, at most once per MinimumSoundPeriod of real time, with
 * the volume scaled linearly from the collision speed.
 */
using UnityEngine;

public class CollisionSoundController : MonoBehaviour
{
    public AudioSource AudioSource;
    public AudioClip Clip;
    public Vector2 ImpactVelocityRange;
    public float MinimumSoundPeriod;

    private float LastSoundTime = 0;

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if ((Time.realtimeSinceStartup - LastSoundTime) > MinimumSoundPeriod)
        {
            LastSoundTime = Time.realtimeSinceStartup;
            var impactSpeed = collision.relativeVelocity.magnitude;
            // Example: with a range of (2, 10), a speed of 6 gives (6 - 2) / 8 = 0.5; speeds of 2
            // or less are silent, and speeds of 10 or more play at full volume.
            var impactSoundVolume = Mathf.Clamp((impactSpeed - ImpactVelocityRange.x) / (ImpactVelocityRange.y - ImpactVelocityRange.x), 0f, 1f);
            AudioSource.PlayOneShot(Clip, impactSoundVolume);
        }
    }
}
