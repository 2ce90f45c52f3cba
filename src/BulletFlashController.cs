/*
 * Runs a muzzle, projectile and impact particle sequence. Muzzle and projectile particles play at
 * Start. On each tween tick, onUpdate fires, the impact point moves to Destination's transformed
 * local position, and the projectile is lerped between muzzle and impact by the tween value. When
 * the tween finishes, the projectile stops, the impact plays and the object is destroyed after 0.5
 * seconds.
 */
using UnityEngine;
using UnityEngine.Events;

public class BulletFlashController : MonoBehaviour {
    public float duration;
    public Transform MuzzleParticle;
    public Transform ProjectileParticle;
    public Transform ImpactParticle;
    public Vector3 DestinationLocalPosition;
    public Transform Destination;
    public UnityEvent onUpdate = new UnityEvent();
    private void Start() {
        
        Vector3 dir = ImpactParticle.transform.position - MuzzleParticle.transform.position;
        MuzzleParticle.rotation = Quaternion.FromToRotation(new Vector3(1, 0, 0), dir) * Quaternion.Euler(0, 90, 0);
        Play(MuzzleParticle);
        Play(ProjectileParticle);
        TweenAction action = TweenAction.addTweenAction(gameObject, (value) => {
            onUpdate.Invoke();
            ImpactParticle.position = Destination.TransformPoint(DestinationLocalPosition);
            // The tween was given the range 0 to 1, so the value is the fraction of the way from
            // muzzle to impact.
            ProjectileParticle.transform.position = Vector3.Lerp(MuzzleParticle.transform.position, ImpactParticle.position, value);
        }, new Vector2(0, 1), duration);

        action.onFinish = () => {
            Stop(ProjectileParticle);
            Play(ImpactParticle);
            Destroy(gameObject, 0.5f);
        };
        
    }
    private void Play(Transform root) {
        // Passing true also collects particle systems on inactive children.
        ParticleSystem[] particles = root.GetComponentsInChildren<ParticleSystem>(true);
        foreach(ParticleSystem particle in particles) {
            particle.Play();
        }
    }
    private void Stop(Transform root) {
        ParticleSystem[] particles = root.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem particle in particles) {
            particle.Stop();
        }
    }
}
