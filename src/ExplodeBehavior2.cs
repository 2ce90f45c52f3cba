/*
 * When it starts, this explosion moves under the enclosing Canvas, hits every damage receiver
 * inside the circle of its "Physic" child once, and removes itself after one second of scaled
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExplodeBehavior2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.SetParent(GetComponentInParent<Canvas>().transform);
        StartCoroutine(destroy(1f));
        calculateExplosion();
    }

    bool calculateExplosion()
    {
        bool couldEffect = false;
        CircleCollider2D collider = transform.Find("Physic").GetComponent<CircleCollider2D>();
        // The circle is built in world space: the offset is converted by the child's transform,
        // and the radius is scaled by the x lossy scale only, so any different y scale is ignored.
        Vector2 pos = collider.transform.TransformPoint(collider.offset);
        float radius = collider.radius * collider.transform.lossyScale.x;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(pos, radius);
        List<CharacterDamageReceiver> already = new List<CharacterDamageReceiver>();
        foreach (Collider2D collider2D in colliders)
        {
            CharacterDamageReceiver receiver = collider2D.GetComponentInParent<CharacterDamageReceiver>();
            if (receiver != null)
            {
                // A receiver with several colliders in range still has onBeHit invoked only once,
                // with 67 and null.
                if (already.Contains(receiver) == false)
                {
                    receiver.onBeHit.Invoke(67, null);
                    couldEffect = true;
                    already.Add(receiver);
                }
            }
        }
        return couldEffect;
    }

    IEnumerator destroy(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
