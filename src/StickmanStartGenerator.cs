/*
 * Prepares a jointed stickman body once, in Awake. It gathers every descendant into childs and
 * records their joints as the "normal" aspect. It then gives each child named colliderName a
 * capsule collider fitted to its RectTransform. Next it makes every active body collider ignore
 * every other one. Last, it shifts each hinge's limits by its segment's z rotation. The public
 * methods reuse childs to swap stored joint aspects, toggle static or frozen bodies, zero limits
 * and rebuild hinges, so they rely on Awake having run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class StickmanStartGenerator : MonoBehaviour
{
    /// <summary>
    /// Exact name of the child objects that carry the body-part RectTransforms and colliders. It is
    /// also handed to JointUtility when joints are gathered.
    /// </summary>
    public static string colliderName = "TTTTTTTT";

    [System.NonSerialized]
    public GameObject[] childs;
    [System.NonSerialized]
    public Collider2D[] colliders;

    /// <summary>
    /// Maps aspect names to joint sets. Dictionary.Add throws on a duplicate key, so adding a name
    /// twice fails, including "normal", which Awake adds.
    /// </summary>
    private Dictionary<string, JointUtility.StickmanJoint[]> aspects = new Dictionary<string, JointUtility.StickmanJoint[]>();
    /// <summary>
    /// Makes the limit offset run at most once. flipJointLitmit also sets it, so after a flip the
    /// offset is skipped.
    /// </summary>
    private bool limitUpdated = false;

    void Awake()
    {
        childs = UniGOFunc.getAllChildren(gameObject);
        // Recorded before capsules are added and before limits are shifted.
        addAspect("normal", JointUtility.getAllJoint(childs, colliderName));

        GameObject[] colliderObjects = getAllChildByName(childs, colliderName, true);
        foreach (var colliderObject in colliderObjects)
        {
            addCapsuleCollider(colliderObject.transform);
        }

        // Gathered after the capsules are added, so the new capsules are included.
        GameObject[] all = getAllTransformOfComponent(childs, typeof(Collider2D));
        colliders = UniGOFunc.getAllCollider2D(all);
        
        ignoreAllCollider(colliders);
        updateJointLitmit();
    }

    void Start()
    {

    }

    /// <summary>
    /// Works out to root × param⁻¹ × root, which reflects param about root. If param equals root,
    /// the result is root.
    /// </summary>
    Quaternion inverse(Quaternion param, Quaternion root)
    {
        Quaternion relative = param * Quaternion.Inverse(root);
        return Quaternion.Inverse(relative) * root;
    }

    public void addAspect(string name, GameObject obj)
    {
        aspects.Add(name, JointUtility.getAllJoint(UniGOFunc.getAllChildren(obj), colliderName));
    }

    public void addAspect(string name, JointUtility.StickmanJoint[] aspect)
    {
        aspects.Add(name, aspect);
    }

    public bool applyAspect(string name)
    {
        if (!aspects.ContainsKey(name))
        {
            Debug.LogError("Wrong Aspect \"name\" at applyAspect");
            return false;
        } 
        JointUtility.applyJoints(gameObject, aspects[name]);
        return true;
    }

    public void beStatic(bool isStatic)
    {
        Rigidbody2D[] rigids = gameObject.GetComponentsInChildren<Rigidbody2D>(true);
        foreach(var r in rigids)
        {
            r.bodyType = isStatic ? RigidbodyType2D.Static : RigidbodyType2D.Dynamic;
        }
    }

    public void enableJoints(bool enable)
    {
        GameObject[] rbs = getAllTransformOfComponent(childs, typeof(Rigidbody2D));
        foreach(GameObject target in rbs)
        {
            Rigidbody2D rb = target.GetComponent<Rigidbody2D>();
            if(rb != null)
            {
                if(enable)
                    rb.constraints = RigidbodyConstraints2D.None;
                else
                    rb.constraints = RigidbodyConstraints2D.FreezeAll;
            }
            Joint2D j = target.GetComponent<Joint2D>();
            if(j!=null)
            {
                j.enabled = enable;
            }
        }
    }

    public void resetHingeJoint2D()
    {
        // The lookup includes inactive children. Each hinge is replaced by a fresh copy.
        HingeJoint2D[] joints = transform.GetComponentsInChildren<HingeJoint2D>(true);
        foreach (var hinge in joints)
        {
            HingeJoint2D joint = hinge.gameObject.AddComponent<HingeJoint2D>();
            joint.enableCollision = hinge.enableCollision;
            joint.connectedBody = hinge.connectedBody;
            joint.anchor = hinge.anchor;
            joint.connectedAnchor = hinge.connectedAnchor;
            joint.autoConfigureConnectedAnchor = hinge.autoConfigureConnectedAnchor;
            // Overrides the copied flag so the copied connectedAnchor stays fixed and is not
            // recomputed.
            joint.autoConfigureConnectedAnchor = false;
            joint.motor = hinge.motor;
            joint.useMotor = hinge.useMotor;

            // On a mirrored body the limits are negated and swapped. For example, −30..60 becomes
            // −60..30, and this is written to the old hinge and the new one.
            if(transform.lossyScale.x < 0)
            {
                var limits = hinge.limits;
                float min = limits.min, max = limits.max;
                limits.min = -max;
                limits.max = -min;
                hinge.limits = limits;
                joint.limits = limits;
            }
            else
                joint.limits = hinge.limits;
            joint.useLimits = hinge.useLimits;
            // Infinite break values become float.MaxValue.
            joint.breakForce = float.IsInfinity(hinge.breakForce) ? float.MaxValue : hinge.breakForce;
            joint.breakTorque = float.IsInfinity(hinge.breakTorque) ? float.MaxValue : hinge.breakTorque;
            // Destroy only takes effect at the end of the frame, so the old hinge is disabled now
            // to keep both from acting meanwhile.
            hinge.enabled = false;
            Destroy(hinge);
        }
    }

    /// <summary>
    /// Sets every hinge's range to 0..0. useLimits is left unchanged.
    /// </summary>
    public void freeze()
    {
        GameObject[] joints = getAllTransformOfComponent(childs, typeof(HingeJoint2D));
        foreach (var target in joints)
        {
            HingeJoint2D hinge = target.GetComponent<HingeJoint2D>();
            if (hinge != null)
            {
                JointAngleLimits2D limits = hinge.limits;
                limits.max = 0;
                limits.min = 0;
                hinge.limits = limits;
            }
        }
    }

    private void flipJointLitmit()
    {
        GameObject[] joints = getAllTransformOfComponent(childs, typeof(HingeJoint2D));
        foreach(var target in joints)
        {
            HingeJoint2D hinge = target.GetComponent<HingeJoint2D>();

            JointAngleLimits2D limits = hinge.limits;
            float min = limits.min, max = limits.max;
            // Mirrors the range: −20..50 becomes −50..20.
            limits.min = -max; limits.max = -min;
            hinge.limits = limits;
        }
        limitUpdated = true;
    }

    private void updateJointLitmit()
    {
        if (limitUpdated)
            return;

        GameObject[] joints = getAllTransformOfComponent(childs, typeof(HingeJoint2D));
        foreach (var target in joints)
        {
            HingeJoint2D hinge = target.GetComponent<HingeJoint2D>();
            // Each hinge object needs a direct child named colliderName with a RectTransform,
            // otherwise this throws.
            RectTransform rect = target.transform.Find(colliderName).GetComponent<RectTransform>();
            
            JointAngleLimits2D limits = hinge.limits;
            float zAngle = getZAngle(rect.localRotation.z, rect.localRotation.eulerAngles.z);
            // The range moves with the segment's rotation: −30..30 with zAngle −10 becomes
            // −40..20.
            limits.min += zAngle; limits.max += zAngle;
            hinge.limits = limits;
        }
        limitUpdated = true;
    }

    private float getZAngle(float quaternionZ, float eulerZ)
    {
        // Turns the 0..360 Euler angle into a signed one using the sign of the quaternion's z. For
        // example, eulerZ=350 with a negative z gives −10.
        return quaternionZ >= 0 ? eulerZ : eulerZ-360;
    }

    private GameObject[] getAllChildByName(GameObject[] list, string name, bool allCorrect = true)
    {
        List<GameObject> ret = new List<GameObject>();
        foreach(var obj in list)
        {
            // allCorrect demands an exact, case-sensitive name. Otherwise it matches a
            // case-insensitive substring.
            if(allCorrect ? obj.name.Equals(name) : obj.name.ToLower().Contains(name.ToLower()) )
            {
                ret.Add(obj);
            }
        }
        return ret.ToArray();
    }

    private GameObject[] getAllTransformOfComponent(GameObject[] list, System.Type type)
    {
        List<GameObject> ret = new List<GameObject>();
        foreach (var obj in list)
        {
            // Null or destroyed entries are skipped.
            if (obj != null && obj.GetComponent(type) != null)
                ret.Add(obj);
        }
        return ret.ToArray();
    }

    /// <summary>
    /// An object that already has a different Collider2D is left untouched. Otherwise an existing
    /// or new capsule lies horizontally over the rect. For example, a 100×20 rect gets a 120×20
    /// capsule, whose round ends reach past the rect's ends.
    /// </summary>
    private void addCapsuleCollider(Transform transform)
    {
        CapsuleCollider2D capsule = transform.GetComponent<CapsuleCollider2D>();
        bool hasAnotherCollider = false;
        if(capsule == null)
        {
            hasAnotherCollider = transform.GetComponent<Collider2D>() != null;
            if (!hasAnotherCollider)
                capsule = transform.gameObject.AddComponent<CapsuleCollider2D>();
        }

        if (!hasAnotherCollider)
        {
            RectTransform rect = transform.GetComponent<RectTransform>();
            capsule.offset = rect.rect.center;
            capsule.direction = CapsuleDirection2D.Horizontal;
            capsule.size = new Vector2(rect.rect.width + rect.rect.height, rect.rect.height);
        }
    }

    private void ignoreAllCollider(Collider2D[] colliders)
    {
        // Visits each unordered pair once, n(n−1)/2 pairs, and none for fewer than two colliders.
        // Pairs with an inactive object are skipped, so those objects still collide with the rest
        // after activation.
        for(int i = 0;i< colliders.Length-1; i++)
        {
            for(int j = i+1; j< colliders.Length; j++)
            {
                if (colliders[i].gameObject.activeInHierarchy && colliders[i].gameObject.activeSelf && colliders[j].gameObject.activeInHierarchy && colliders[j].gameObject.activeSelf)
                    Physics2D.IgnoreCollision(colliders[i], colliders[j]);
            }
        }
    }
}
