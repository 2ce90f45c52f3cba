/*
 * Moves this object toward the `from` station at fromSpeed units per second. When it comes within
 * 0.01 units, it snaps to the `to` station and stops moving. Awake removes any other
 * TeleportContainer on the same GameObject. Start removes joints in the hierarchy whose connected
 * body lies outside it, so the contents travel as one unit. enableSimulation switches the
 * colliders, bodies and joints of a hierarchy on or off together.
 */
using UnityEngine;

public class TeleportContainer : MonoBehaviour
{
    public TeleStation from, to;
    public float fromSpeed, toTime;
    private bool moveFrom = true;

    void Awake()
    {
        // GetComponents includes this instance, which is skipped so that only the other containers
        // are removed.
        TeleportContainer[] tcs = transform.GetComponents<TeleportContainer>();
        foreach (TeleportContainer tc in tcs)
        {
            if (tc != this)
            {
                Destroy(tc);
            }
        }
    }

    void Start()
    {
        breakAllJoint(transform);
    }

    // Update is called once per frame
    void Update()
    {
        float deltaTime = Time.deltaTime;
        if (moveFrom)
        {
            Vector2 distFrom = from.transform.position - transform.position;
            // ClampMagnitude caps each step at fromSpeed * deltaTime, so the last step lands on
            // the station instead of overshooting. Example: 0.5 units away, at speed 10 and 0.02
            // s, gives a step of 0.2; at 0.15 units away the step is 0.15.
            transform.Translate(Vector2.ClampMagnitude(distFrom, fromSpeed * deltaTime), Space.World);
            // distFrom is measured before the move, so the switch happens on the frame after the
            // object reaches the station.
            if (distFrom.magnitude <= 0.01f)
            {
                switchStation();
            }
        }
        else
        {

        }
    }

    void switchStation()
    {
        moveFrom = false;
        // The jump is immediate, and with moveFrom false Update moves nothing after this.
        transform.position = to.transform.position;
    }

    public void breakAllJoint(Transform transform)
    {
        // Inactive children are included, so joints on disabled parts are checked too.
        Joint2D[] joints = transform.GetComponentsInChildren<Joint2D>(true);
        foreach (Joint2D joint in joints)
        {
            // Only joints that link to a body inside this hierarchy survive.
            if (!isJointConnectedBodyInTransform(joint, transform))
            {
                Destroy(joint);
            }
        }
    }

    public void enableSimulation(Transform transform, bool enable)
    {
        Collider2D[] colliders = transform.GetComponentsInChildren<Collider2D>(true);
        Rigidbody2D[] bodies = transform.GetComponentsInChildren<Rigidbody2D>(true);
        Joint2D[] joints = transform.GetComponentsInChildren<Joint2D>(true);

        foreach (Collider2D c in colliders)
        {
            c.enabled = enable;
        }

        foreach (Rigidbody2D body in bodies)
        {
            body.simulated = enable;
        }

        foreach (Joint2D joint in joints)
        {
            joint.enabled = enable;
        }
    }

    bool isChildOf(Transform child, Transform parent)
    {
        // A transform counts as its own child, so a joint connected to a body on the root itself
        // is kept.
        if (child == parent) {
            return true;
        }

        for (Transform ancestor = child.parent; ancestor != null; ancestor = ancestor.parent)
        {
            if (ancestor == parent)
            {
                return true;
            }
        }
        return false;
    }

    bool isJointConnectedBodyInTransform(Joint2D joint, Transform parent)
    {
        // Joint types that aren't listed, and joints anchored to the world, give null here and
        // count as connected outside.
        Rigidbody2D connectedBody = getConnectedRigidbody(joint);

        if (connectedBody != null && isChildOf(connectedBody.transform, parent))
        {
            return true;
        }
        return false;
    }

    Rigidbody2D getConnectedRigidbody(Joint2D joint)
    {
        if (joint as DistanceJoint2D != null)
        {
            return (joint as DistanceJoint2D).connectedBody;
        }
        if (joint as FixedJoint2D != null)
        {
            return (joint as FixedJoint2D).connectedBody;
        }
        if (joint as FrictionJoint2D != null)
        {
            return (joint as FrictionJoint2D).connectedBody;
        }
        if (joint as HingeJoint2D != null)
        {
            return (joint as HingeJoint2D).connectedBody;
        }
        if (joint as RelativeJoint2D != null)
        {
            return (joint as RelativeJoint2D).connectedBody;
        }
        if (joint as SliderJoint2D != null)
        {
            return (joint as SliderJoint2D).connectedBody;
        }
        if (joint as SpringJoint2D != null)
        {
            return (joint as SpringJoint2D).connectedBody;
        }
        if (joint as TargetJoint2D != null)
        {
            return (joint as TargetJoint2D).connectedBody;
        }
        if (joint as WheelJoint2D != null)
        {
            return (joint as WheelJoint2D).connectedBody;
        }
        return null;
    }
}
