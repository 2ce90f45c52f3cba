/*
 * A bomb that explodes once on its first solid contact. A trigger callback added in Awake routes
 * entering colliders to OnBoomCollision. That method kills every unshielded stickman inside the
 * affect circle, strips the bomb's physics, swaps its image for the explosion visuals and plays a
 * sound chosen by whether anyone was hit. The object removes itself one second later.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class BoomController : MonoBehaviour
{
    public string[] ignoreTags;
    public AudioClip freeExplode;
    public AudioClip damageExplode;
    private AudioSource audioSource;
    public CircleCollider2D affectArea;
    public Transform ExplodeAnimation;
    public Transform Image;
    public UnityEvent onExplode = new UnityEvent();
    private bool exploded = false;

    private void Awake()
    {
        audioSource = this.gameObject.AddComponent<AudioSource>();
        audioSource.volume = 0.6f;

        var callback = gameObject.AddComponent<TriggerEnterExitCallback2D>();
        callback.ignoreTags = ignoreTags;
        callback.onTriggerEnter.AddListener(OnBoomCollision);
    }

    public void OnBoomCollision(GameObject obj, Collider2D coll)
    {
        // Trigger colliders are ignored, but a null collider passes, so the method can also be
        // called directly to force an explosion.
        if (coll != null && coll.isTrigger) return;

        // The flag keeps several contacts arriving before destruction from exploding the bomb more
        // than once.
        if (exploded) return;
        exploded = true;
        onExplode.Invoke();

        var isAttack = calculateExplosion(coll);
        var exploder = transform.Find("Exploder");
        // Removing solid colliders and rigidbodies stops the leftover visuals from being pushed or
        // blocking other bodies.
        foreach (var collider in GetComponentsInChildren<Collider2D>(true))
        {
            if (collider.enabled && !collider.isTrigger)
            {
                Destroy(collider);
            }
        }
        foreach (var rig in GetComponentsInChildren<Rigidbody2D>(true))
        {
            Destroy(rig);
        }
        Image.gameObject.SetActive(false);
        exploder.gameObject.SetActive(true);
        ExplodeAnimation.gameObject.SetActive(true);
        Destroy(exploder.gameObject, 0.2f);
        Destroy(this.gameObject, 1);

        if (isAttack)
        {
            audioSource.PlayOneShot(damageExplode);
        }
        else
        {
            audioSource.PlayOneShot(freeExplode);
        }
    }

    private bool calculateExplosion(Collider2D collider)
    {
        var isAttack = false;
        //colliderが矢だったら矢を消す
        if (collider != null)
        {
            var arrow = collider.transform.GetComponent<ArrowController>();
            if (arrow != null)
            {
                Destroy(collider.gameObject);
            }
        }

        var affect = affectArea;
        // The world centre includes the collider offset, and the radius uses only the X of
        // lossyScale; e.g. radius 2 under scale 1.5 searches 3 units.
        var explodeOrigin = affect.transform.TransformPoint(affect.offset);
        var explodeRadius = affect.radius * affect.transform.lossyScale.x;
        var others = Physics2D.OverlapCircleAll(explodeOrigin, explodeRadius);
        foreach (var coll in others)
        {
            //殺人
            var character = UniGOFunc.getParent(coll.transform, typeof(StickmanArcherCharacter)).GetComponent<StickmanArcherCharacter>();
            if (character != null)
            {
                // A shield anywhere under the character saves it completely.
                var shield = character.GetComponentInChildren<ShieldController>();
                if (shield == null)
                {
                    character.healthChanges.Add(StickmanArcherCharacter.HealthChangeType.boom);
                    character.die(null, coll.transform.position - transform.position);
                    isAttack = true;
                }
            }
        }
        return isAttack;
    }
}
