/*
 * Removes the item with an explosion: the particle object is unparented so destroying the item
 * does not take it along, and it is destroyed five seconds later.
 */
using UnityEngine;

public class GameplayShieldItemController : MonoBehaviour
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
