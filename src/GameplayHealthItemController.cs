/*
 * Plays the explosion effect and destroys the item at once; the detached particle object stays in
 * the scene until its own five-second destroy.
 */
using UnityEngine;

public class GameplayHealthItemController : MonoBehaviour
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
