/*
 * Plays a three-stage shot effect: muzzle and projectile particles start together, a tween moves
 * the projectile from the muzzle toward the impact point over duration, and on finish the
 * projectile particles stop, impact particles play and the object is destroyed half a second
 * later. The impact point is recomputed from Destination and DestinationLocalPosition on every
 * tick, so it follows a moving target.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimateShotController : MonoBehaviour {
    public float duration;
    public Transform MuzzleParticle;
    public Transform ProjectileParticle;
    public Transform ImpactParticle;
    public Vector3 DestinationLocalPosition;
    public Transform Destination;
    public UnityEvent onUpdate = new UnityEvent();
    private void Start() {
        
        Vector3 dir = ImpactParticle.transform.position - MuzzleParticle.transform.position;
        // Aims the muzzle's x axis along the shot direction; the 90° turn about y is applied
        // before that alignment.
        MuzzleParticle.rotation = Quaternion.FromToRotation(new Vector3(1, 0, 0), dir) * Quaternion.Euler(0, 90, 0);
        Play(MuzzleParticle);
        Play(ProjectileParticle);
        TweenAction action = TweenAction.addTweenAction(gameObject, (value) => {
            // If the target or impact transform is destroyed mid-flight, the whole effect is
            // removed instead of being updated.
            if(Destination == null||ImpactParticle==null) {
                Destroy(gameObject);
            }
            else {
                onUpdate.Invoke();
                ImpactParticle.position = Destination.TransformPoint(DestinationLocalPosition);
                ProjectileParticle.transform.position = Vector3.Lerp(MuzzleParticle.transform.position, ImpactParticle.position, value);
            }
           
        }, new Vector2(0, 1), duration);

        action.onFinish = () => {
            Stop(ProjectileParticle);
            Play(ImpactParticle);
            Destroy(gameObject, 0.5f);
        };
        
    }
    private void Play(Transform root) {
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
