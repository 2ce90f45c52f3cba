/*
 * Plays or stops every particle system under this object, inactive ones included, and clears every
 * trail renderer under it.
 */
using UnityEngine;

public class WeaponAnimationController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void StartParticle()
	{
		foreach (ParticleSystem oneParticle in GetComponentsInChildren<ParticleSystem> (true)) {
			oneParticle.Play ();
		}
	}

	public void StopParticle()
	{

		foreach (ParticleSystem oneParticle in GetComponentsInChildren<ParticleSystem> (true)) {
			oneParticle.Stop ();
		}
	}

	public void StopTrail()
	{

		foreach (TrailRenderer trail in GetComponentsInChildren<TrailRenderer> (true)) {
			trail.Clear ();
		}
	}
}
