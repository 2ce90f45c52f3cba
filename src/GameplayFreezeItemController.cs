/*
 * Plays this item's explosion and removes the item; the particle object is detached first so it
 * outlives the item, then destroyed after five seconds.
 */
using UnityEngine;

public class GameplayFreezeItemController : MonoBehaviour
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
