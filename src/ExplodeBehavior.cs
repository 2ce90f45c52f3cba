/*
 * Reparents itself to the enclosing Canvas on Start and destroys itself 0.3 seconds of scaled time
 * later; PlayParticle spawns an active copy at the same position, and that copy goes through the
 * same steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplodeBehavior : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.SetParent(GetComponentInParent<Canvas>().transform);
        StartCoroutine(destroy(0.3f));
    }

    public void PlayParticle()
    {
        ExplodeBehavior explode = Instantiate(this, GetComponentInParent<Canvas>().transform, false);
        explode.transform.position = this.transform.position;
        explode.gameObject.SetActive(true);
    }

    IEnumerator destroy(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
