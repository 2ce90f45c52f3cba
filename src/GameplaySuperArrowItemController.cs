/*
 * Detaches, activates and plays every particle system under the explosion object, destroys that
 * object after five seconds, and destroys the item immediately.
 */
using UnityEngine;

public class GameplaySuperArrowItemController : MonoBehaviour
{
	public Transform ExplodeParticle;

	private void Start()
	{
	}

	public void DestroyItem()
	{
		ExplodeParticle.transform.SetParent(null);
		ExplodeParticle.gameObject.SetActive(value: true);
		ParticleSystem[] particles = ExplodeParticle.GetComponentsInChildren<ParticleSystem>(includeInactive: true);
		foreach (ParticleSystem particle in particles)
		{
			particle.Play();
		}
		Object.Destroy(ExplodeParticle.gameObject, 5f);
		Object.Destroy(base.gameObject);
	}
}
