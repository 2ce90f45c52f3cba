/*
 * Spawns a blood effect on the enclosing canvas when a 2D collision is hard enough, and scales the
 * effect's emission rate with the impact's strength. The strength is relative speed × a mass
 * factor × the other object's sharpness. Hits below minimumDamage spawn nothing.
 */
using UnityEngine;

public class StickmanCollisionController : MonoBehaviour
{
    RectTransform blood;
    public float minimumDamage = 200;
    public float maximumDamage = 800;
    public float maximumRateOverTime = 2;
    public float duration = 0.5f;
    void Awake()
    {
        blood = Resources.Load("Blood2", typeof(RectTransform)) as RectTransform;
    }

    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        ColliderShapness cs = collision.gameObject.GetComponent<ColliderShapness>();
        float sharpness = cs == null ? 1 : cs.sharpness;

        float cmass = collision.collider.attachedRigidbody == null ? 1 : collision.collider.attachedRigidbody.mass;
        float mmass = collision.contacts[0].otherCollider.attachedRigidbody == null ? 1 : collision.contacts[0].otherCollider.attachedRigidbody.mass;
        // The first contact's otherCollider is this body, so mmass is its own mass and cmass is
        // the other's. A missing rigidbody counts as mass 1. With mmass=1 and cmass=4 the factor
        // is 2−0.25=1.75; with mmass=4 and cmass=1 it is 0.25.
        float massFactor = (mmass) < (cmass) ? (2 - (mmass/ cmass)) : (cmass / mmass);

        float vfac = (UniGOFunc.collisionVelocity(collision).magnitude * massFactor) * sharpness;
        if (vfac >= minimumDamage)
        {
            // Gives 0 at minimumDamage and is capped at 1. For example, vfac=500 gives
            // 300/600=0.5, so the rate scale is Lerp(1,2,0.5)=1.5.
            float maxfac = Mathf.Min(((vfac - minimumDamage) / (maximumDamage - minimumDamage)), 1);
            Vector2 contactPoint = collision.contacts[0].point;
            Vector2 inwardNormal = -collision.contacts[0].normal;
            float velocityAngle = UniversalFunc.vector2ToAngle(-UniGOFunc.collisionVelocity(collision));
            float normalAngle = UniversalFunc.vector2ToAngle(inwardNormal);

            RectTransform ins = Instantiate(blood, UniGOFunc.getParent(transform, typeof(Canvas)), false);
            ins.position = contactPoint;
            ins.rotation = Quaternion.identity;

            BloodController bc = ins.GetComponent<BloodController>();
            bc.angle = (normalAngle + velocityAngle) / 2;
            // Angles on either side of 0/360 degrees: the mean points away, so it turns half a turn.
            if (Mathf.Abs(normalAngle - velocityAngle) > 180) bc.angle += 180;
            bc.duration = duration;
            bc.rateOverTimeScale = Mathf.Lerp(1, maximumRateOverTime, maxfac);
        }
    }
}
