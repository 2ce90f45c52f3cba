/*
 * Launches firework particles at random points within this RectTransform at random intervals, with
 * a sound each time. Start gathers the child particle systems as templates. A self-restarting
 * coroutine then waits a realtime delay between periodMin and periodMax, clones one random
 * template as a child and places it. It then plays the clip and destroys the clone after two
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class RandomParticle : MonoBehaviour
{
	private RectTransform rectTransform;

	private ParticleSystem[] particles;

	private AudioClip fireSound;

	private AudioSource audioSource;

	public float periodMin = 1f;

	public float periodMax = 1f;

	private void Start()
	{
		fireSound = Resources.Load("FireWork", typeof(AudioClip)) as AudioClip;
		audioSource = base.gameObject.AddComponent<AudioSource>();
		audioSource.volume = 1f;
		rectTransform = GetComponent<RectTransform>();
		// The templates are collected once here, so clones later parented to this transform never
		// join the list.
		particles = base.transform.GetComponentsInChildren<ParticleSystem>(includeInactive: true);
		StartCoroutine(generateParticle(Random.Range(0f, periodMax)));
	}

	private IEnumerator generateParticle(float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		generateParticle();
		StartCoroutine(generateParticle(Random.Range(periodMin, periodMax)));
	}

	private void generateParticle()
	{
		ParticleSystem particle = Object.Instantiate(particles[Random.Range(0, particles.Length)].transform, base.transform, worldPositionStays: false).GetComponent<ParticleSystem>();
		Vector2 localPoint = new Vector2(Random.Range(rectTransform.rect.min.x, rectTransform.rect.max.x), Random.Range(rectTransform.rect.min.y, rectTransform.rect.max.y));
		particle.transform.position = rectTransform.TransformPoint(localPoint);
		particle.gameObject.SetActive(value: true);
		audioSource.PlayOneShot(fireSound);
		Object.Destroy(particle.gameObject, 2f);
	}
}
