/*
 * Turns a projectile into a one-time snow burst. A collision, a trigger whose name contains
 * "boom", or an outside beMirror call starts a coroutine. That coroutine strips the listed
 * components, stops the tails, plays the exploder, and reparents the object to the Canvas, where
 * it is destroyed five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnowWeaponController : MonoBehaviour
{
    public SpriteRenderer Image;
    public ParticleSystem SnowExploder;
    public Component[] destroyComponents;
    public ParticleSystem[] Tails;

    private bool mirrored = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        StartCoroutine(beMirror(0, GetComponent<ArrowController>()));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.name.ToLower().Contains("boom"))
        {
            StartCoroutine(beMirror(0, GetComponent<ArrowController>()));
        }
    }

    public void beMirror(float damage, ArrowController controller, Collision2D coll)
    {
        StartCoroutine(beMirror(0, controller));
    }

    IEnumerator beMirror(float delay, ArrowController controller)
    {
        // This wait pushes the teardown past the current callback, so it never runs inside the
        // collision or trigger event itself.
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(delay);
        // The flag stops several hits that each started a coroutine from tearing the object down
        // twice; the delay is zero in every call made here.
        if (!mirrored)
        {
            mirrored = true;
            foreach (Component destroyComponent in destroyComponents)
            {
                Destroy(destroyComponent);
            }
            foreach (ParticleSystem particle in Tails)
            {
                particle.Stop();
            }
            SnowExploder.gameObject.SetActive(true);
            SnowExploder.Play();
            Destroy(Image.gameObject);
            Destroy(gameObject, 5);
            Destroy(controller);
            Destroy(GetComponent<Animator>());
            transform.SetParent(GetComponentInParent<Canvas>().transform);
            transform.gameObject.layer = 5;
            Destroy(this);
        }
    }
}
