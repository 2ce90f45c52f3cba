/*
 * A timed shield on a child of a StickmanArcherCharacter: it mirrors itself to match the archer's
 * facing, clears its animation's show flag one second before the end and destroys itself after
 * duration seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldController : MonoBehaviour
{
    private Collider2D objCollider;
    private StickmanArcherCharacter archer = null;

    public float duration = 5;

    void Awake()
    {
        this.objCollider = GetComponent<Collider2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        this.archer = transform.parent.GetComponent<StickmanArcherCharacter>();

        // 방패의 좌우반전
        if (archer.archer.transform.localScale.x < 0)
        {
            // Mirrors both the scale and the local x offset, so the shield moves to the archer's
            // other side.
            transform.localScale = new Vector2(- transform.localScale.x, transform.localScale.y);
            transform.localPosition = new Vector3(- transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        }

        // With duration 5, show is cleared at 4 seconds and the object is destroyed at 5.
        StartCoroutine(animHide(duration - 1));
        Destroy(this.gameObject, duration);
    }

    IEnumerator animHide(float delay)
    {
        yield return new WaitForSeconds(delay);

        var anim = GetComponent<Animator>();
        if (anim != null)
            anim.SetBool("show", false);
    }
}
