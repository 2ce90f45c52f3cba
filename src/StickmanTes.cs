/*
 * On Start, removes the collider fitter components from its hierarchy and turns off collisions
 * between all its colliders. It then adds joints and bodies copied from the JointedStickman
 * resource, with a total new mass of 3 and widened limits.
 */
using UnityEngine;


public class StickmanTes : MonoBehaviour
{
    FuncHingeJoints.JointedInformation jointInfo;


    void Start()
    {
        BoxColliderFitter[] boxColliders = GetComponentsInChildren<BoxColliderFitter>(true);
        foreach (BoxColliderFitter boxCollider in boxColliders)
        {
            Destroy(boxCollider);
        }
        CapsuleColliderFitter[] capsuleColliders = GetComponentsInChildren<CapsuleColliderFitter>(true);
        foreach (CapsuleColliderFitter capsuleCollider in capsuleColliders)
        {
            Destroy(capsuleCollider);
        }
        FuncHingeJoints.IgnoreColliderAll(transform);
        applyPhysicsAnimation();
    }


    public void applyPhysicsAnimation()
    {
        // The null check keeps repeated calls from adding a second set of joints.
        if (jointInfo == null)
        {
            Transform prefab = Resources.Load("JointedStickman", typeof(Transform)) as Transform;
            jointInfo = FuncHingeJoints.addJointsContent(prefab, this.transform, 3, true);
        }
    }
}
