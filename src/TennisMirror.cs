/*
 * beMirror turns an arrow hit into a bounce. After one frame it removes the ArrowController and
 * Animator, moves the object under the Canvas, and gives its Rigidbody2D a reflected, scaled-down
 * velocity before removing itself. The GameObject is destroyed after the controller's
 * destroyDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TennisMirror : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    public void beMirror(float damage, ArrowController controller, Collision2D coll)
    {
        StartCoroutine(beMirror(0, damage, controller, coll));
    }

    IEnumerator beMirror(float delay, float damage, ArrowController controller, Collision2D coll)
    {
        yield return null;
        yield return new WaitForSeconds(delay);
        // destroyDelay is read here, before the controller is destroyed on the next line.
        Destroy(gameObject, controller.destroyDelay);
        Destroy(controller);
        Destroy(GetComponent<Animator>());
        transform.SetParent(GetComponentInParent<Canvas>().transform);
        transform.gameObject.layer = 5;
        Rigidbody2D rb2d = GetComponent<Rigidbody2D>();
        // The reflection uses the contact normal with x and y swapped, and the speed is 0.07 of
        // the relative velocity times the gravity scale.
        rb2d.velocity = Vector2.Reflect(coll.relativeVelocity * 0.07f * rb2d.gravityScale, new Vector2(coll.contacts[0].normal.y, coll.contacts[0].normal.x));
        rb2d.simulated = true;
        Destroy(this);
    }
}
