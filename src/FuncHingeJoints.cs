/*
 * Builds physics joints on a character by copying HingeJoint2D and Rigidbody2D setups from a
 * template hierarchy, pairing objects by name. addJointsContent resolves each template joint's
 * object and connected body to same-named destination transforms, makes sure both carry a
 * Rigidbody2D, and rescales the masses of the bodies it added. It then adds joints and passes each
 * to copyHingeJointContent, which maps anchors and limits into the target's own pose. Its
 * JointedInformation result records only the components it created, so they can be removed later.
 * The other helpers copy drag between matched bodies, flatten dynamic bodies under one parent and
 * turn off collisions inside a hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// The Pivot(Joint Shaft) only supports Rotation. Scale, Position is not supported. 
/// </summary>
public static class FuncHingeJoints
{
    /// <summary>
    /// Copy Hinge information from the joints with matching names.
    /// </summary>
    /// <param name="fromJoints">copy from</param>
    /// <param name="toJoints">copy to</param>
    public static void copyHingeJointsContent(HingeJoint2D[] fromJoints, HingeJoint2D[] toJoints, bool accretionLimits = false)
    {
        var listToJoints = new List<HingeJoint2D>(toJoints);
        foreach (var fromJoint in fromJoints)
        {
            // A target matches only if both its own object name and its connected body's name
            // equal the template's, case-sensitively. The first such joint wins, and template
            // joints without a match are skipped. Both sides are read through connectedBody, so
            // every joint needs one set.
            var toJoint = listToJoints.Find(findJoint => findJoint.transform.name.Equals(fromJoint.transform.name) && findJoint.connectedBody.transform.name.Equals(fromJoint.connectedBody.transform.name));
            if (toJoint != null)
            {
                copyHingeJointContent(fromJoint, toJoint, accretionLimits);
            }
        }
    }

    /// <summary>
    /// 조인트 정보를 바탕으로 안의 rigidbody와 joint를 추가해줍니다.
    /// (물리에니메이션 추가 함수)
    /// </summary>
    /// <param name="origin">조인트 정보가 있는 청사진 역할을 하는 캐릭터</param>
    /// <param name="destination">추가할 캐릭터</param>
    /// <param name="Mass">rigidbody 총 질량</param>
    /// <param name="accretionLimits">조인트 리밋을 증가치키는지 확인</param>
    /// <returns></returns>
    public static JointedInformation addJointsContent(Transform origin, Transform destination, float Mass, bool accretionLimits = false)
    {
        // The template is only read; every component this method adds goes onto destination
        // objects. The three arrays below stay index-aligned with originHingeJoints, so the second
        // pass reuses the first pass's lookups.
        HingeJoint2D[] originHingeJoints = origin.GetComponentsInChildren<HingeJoint2D>();
        Transform[] destinationTransforms = destination.GetComponentsInChildren<Transform>();
        Transform[] hingeTransforms = new Transform[originHingeJoints.Length];
        Transform[] ImaginaryHingeTransforms = new Transform[originHingeJoints.Length];
        Rigidbody2D[] ImaginaryHingeRigidbodys = new Rigidbody2D[originHingeJoints.Length];
        // Holds only bodies created here; bodies that already existed are neither rescaled nor
        // returned.
        List<Rigidbody2D> rigidbodys = new List<Rigidbody2D>();
        for (int i = 0; i < originHingeJoints.Length; i++)
        {
            // Names are matched case-insensitively against the whole destination hierarchy, root
            // included, taking the first hit. A null on either end skips this joint in both
            // passes.
            hingeTransforms[i] = getTransformByName(originHingeJoints[i].transform.name, destinationTransforms);
            ImaginaryHingeTransforms[i] = getTransformByName(originHingeJoints[i].connectedBody.transform.name, destinationTransforms);

            if (hingeTransforms[i] != null && ImaginaryHingeTransforms[i] != null)
            {
                ImaginaryHingeRigidbodys[i] = ImaginaryHingeTransforms[i].gameObject.GetComponent<Rigidbody2D>();
                // An existing body is reused as it is; only a new one gets the template body's
                // drag, mass, angular drag and gravity scale.
                if (ImaginaryHingeRigidbodys[i] == null)
                {
                    ImaginaryHingeRigidbodys[i] = ImaginaryHingeTransforms[i].gameObject.AddComponent<Rigidbody2D>();
                    rigidbodys.Add(ImaginaryHingeRigidbodys[i]);
                    copyRigidbodyContent(originHingeJoints[i].connectedBody, ImaginaryHingeRigidbodys[i]);

                }
                // The jointed object also needs its own Rigidbody2D, which HingeJoint2D requires;
                // adding it here means the later AddComponent finds a body that is already
                // tracked.
                Rigidbody2D rigidBody = hingeTransforms[i].gameObject.GetComponent<Rigidbody2D>();
                if (rigidBody == null)
                {
                    rigidBody = hingeTransforms[i].gameObject.AddComponent<Rigidbody2D>();
                    rigidbodys.Add(rigidBody);
                    copyRigidbodyContent(originHingeJoints[i].GetComponent<Rigidbody2D>(), rigidBody);
                }
            }
        }
        // Scales the new bodies so their masses add up to Mass while keeping the template's
        // proportions. Example: new bodies of 1, 1 and 2 sum to 4; with Mass 3 the ratio is 0.75,
        // giving 0.75, 0.75 and 1.5. With no new bodies the sum is 0 and the ratio is not finite,
        // but the loop then has nothing to scale.
        float sum = rigidbodys.Aggregate(0.0f, (result, body) => result += body.mass);
        float ratio = Mass / sum;
        foreach (Rigidbody2D rigidBody in rigidbodys)
        {
            rigidBody.mass *= ratio;
        }

        List<Joint2D> joints = new List<Joint2D>();
        // Joints are added only after every body exists, so each connected body is already in
        // place.
        for (int i = 0; i < originHingeJoints.Length; i++)
        {
            if (hingeTransforms[i] != null && ImaginaryHingeTransforms[i] != null)
            {
                HingeJoint2D HingeJoint = hingeTransforms[i].gameObject.AddComponent<HingeJoint2D>();
                // connectedBody must be set before copyHingeJointContent, which reads it to place
                // the anchor and to measure the base angle.
                HingeJoint.connectedBody = ImaginaryHingeRigidbodys[i];
                joints.Add(HingeJoint);
                copyHingeJointContent(originHingeJoints[i], HingeJoint, accretionLimits);
            }
        }
        return new JointedInformation { joints = joints.ToArray(), rigidbodies = rigidbodys.ToArray() };
    }

    /// <summary>
    /// Records the components created by one addJointsContent call, so they can be removed together
    /// without touching components that were there before.
    /// </summary>
    public class JointedInformation
    {
        public Joint2D[] joints;
        public Rigidbody2D[] rigidbodies;

        /// <summary>
        /// Joints are queued for destruction before the bodies they are attached to; Object.Destroy
        /// takes effect at the end of the frame. The arrays are then emptied, so a second call does
        /// nothing.
        /// </summary>
        public void Destroy()
        {
            foreach (var joint in joints)
            {
                UnityEngine.Object.Destroy(joint);
            }
            foreach (var rigidbody in rigidbodies)
            {
                UnityEngine.Object.Destroy(rigidbody);
            }
            joints = new Joint2D[0];
            rigidbodies = new Rigidbody2D[0];
        }


    }
    /// <summary>
    /// Rigidbodys의 속성 재분배(드레그)
    /// </summary>
    public static void copyRigidbodysDrag(Rigidbody2D[] fromRigidbody, Rigidbody2D[] toRigidbody, bool scalebyMass = false)
    {
        List<Rigidbody2D> listToRigidbodies = new List<Rigidbody2D>(toRigidbody);

        foreach (Rigidbody2D fromBody in fromRigidbody)
        {
            // Bodies are paired by exact, case-sensitive object name; the first match wins, and
            // source bodies without a match are skipped.
            Rigidbody2D toBody = listToRigidbodies.Find(x => x.transform.name.Equals(fromBody.transform.name));
            if (toBody != null)
            {
                copyRigidbodyDrag(fromBody, toBody, scalebyMass);
            }
        }
    }

    public static void RigibodyApart(Transform BodyParent)
    {
        // Collects simulated Dynamic bodies below BodyParent, excluding the parent itself, into an
        // array first, so reparenting inside the loop cannot disturb the search.
        Rigidbody2D[] bodys = BodyParent.GetComponentsInChildren<Rigidbody2D>().Where(bd => bd.simulated && bd.bodyType == RigidbodyType2D.Dynamic && bd.transform != BodyParent).ToArray();
        foreach (Rigidbody2D body in bodys)
        {
            // Each body becomes a direct child of BodyParent. SetParent keeps world position by
            // default, so bodies do not jump. Kinematic, static and non-simulated bodies keep
            // their place in the hierarchy.
            body.transform.SetParent(BodyParent);
        }
    }

    /// <summary>
    /// transform 밑의 collider 충돌 무시
    /// </summary>
    public static void IgnoreColliderAll(Transform transform)
    {
        Collider2D[] colliders = transform.GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            // Every collider is paired with each later one exactly once: n colliders give n(n-1)/2
            // calls, so 4 colliders give 6. Colliders on inactive objects are not returned by this
            // GetComponentsInChildren call.
            for (int x = i + 1; x < colliders.Length; x++)
            {
                Physics2D.IgnoreCollision(colliders[i], colliders[x], true);
            }
        }
    }


    /// <summary>
    /// Copies only drag, mass, angular drag and gravity scale; every other setting on destination
    /// stays as it was.
    /// </summary>
    static void copyRigidbodyContent(Rigidbody2D origin, Rigidbody2D destination)
    {
        destination.drag = origin.drag;
        destination.mass = origin.mass;
        destination.angularDrag = origin.angularDrag;
        destination.gravityScale = origin.gravityScale;
    }

    public static Transform getTransformByName(string name, Transform[] list)
    {
        // Uses an ordinal, case-insensitive comparison and returns the first match in array order,
        // or null.
        return list.Find<Transform>(x => x.name.Equals(name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Linq Find 홀로서기
    /// </summary>
    /// <typeparam name="T">unknown type</typeparam>
    /// <param name="list">배열</param>
    /// <param name="pre">찾을 조건</param>
    /// <returns></returns>
    public static T Find<T>(this T[] list, Predicate<T> pre)
    {
        // Linear scan that returns the first item passing pre, or default(T) (null for reference
        // types) when none does, which is why callers test for null.
        foreach (T item in list)
        {
            if (pre(item))
            {
                return item;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Hinge Copy 진짜 복사
    /// </summary>
    public static void copyHingeJointContent(HingeJoint2D fromJoint, HingeJoint2D toJoint, bool accretionLimits = false)
    {
        // A negative world x scale means the target is mirrored, which reverses the sense of
        // rotation, so its base angle and limits are mirrored below.
        bool flipX = toJoint.transform.lossyScale.x < 0;
        HingeJoint2D source = fromJoint;
        HingeJoint2D target = toJoint;

        target.enableCollision = source.enableCollision;


        //anchors 
        target.autoConfigureConnectedAnchor = false;

        // Auto-configuration is turned off just above so that the copied connectedAnchor is not
        // recomputed from the current pose.
        target.connectedAnchor = source.connectedAnchor;

        // Converts the copied connected anchor, a point in the connected body's space, into the
        // target's own space, so both ends of the joint start at the same pivot.
        target.anchor = target.transform.InverseTransformPoint(target.connectedBody.transform.TransformPoint(target.connectedAnchor));
        target.motor = source.motor;
        target.useMotor = source.useMotor;
        // Each base angle is the z rotation of the connected body relative to the jointed body,
        // taken once for the template and once for the target.
        float sourceBaseAngle = source.connectedBody.transform.rotation.eulerAngles.z - source.transform.rotation.eulerAngles.z;
        float targetBaseAngle = target.connectedBody.transform.rotation.eulerAngles.z - target.transform.rotation.eulerAngles.z;

        if (flipX)
            targetBaseAngle = -targetBaseAngle;
        // RotatedZ is how far the target's rest pose differs from the template's, wrapped into the
        // range from -180 to 180. C# % keeps the dividend's sign: target 350 and source 10 give
        // 340, then -20; a raw -370 gives -10.
        float RotatedZ = targetBaseAngle - sourceBaseAngle;
        RotatedZ = RotatedZ % 360;
        if (RotatedZ >= 180.0F)
            RotatedZ -= 360.0F;
        if (RotatedZ <= -180.0F)
            RotatedZ += 360.0F;
        // Shifts the template's limits by that offset so they cover the same poses on the target.
        // Example: limits -30..45 with RotatedZ -20 become -10..65.
        JointAngleLimits2D limits = source.limits;
        limits.min -= RotatedZ;
        limits.max -= RotatedZ;
        // With accretionLimits the range is widened until it includes 0, e.g. 5..40 becomes 0..40
        // and -50..-10 becomes -50..0.
        if (accretionLimits)
        {
            if (limits.min > 0)
                limits.min = 0;
            if (limits.max < 0)
                limits.max = 0;
        }

        // Mirroring swaps and negates the bounds, so -10..65 becomes -65..10.
        if (flipX)
        {
            float oldMin = limits.min;
            limits.min = -limits.max;
            limits.max = -oldMin;
        }
        target.limits = limits;
        target.useLimits = source.useLimits;

    }

    /// <summary>
    /// Rigidbody dreg 만 복사
    /// </summary>
    /// <param name="scalebyMass">mass 정보 통하여 연산하는지 확인</param>
    public static void copyRigidbodyDrag(Rigidbody2D fromRigidbody, Rigidbody2D toRigidbody, bool scalebyMass = false)
    {
        float ratio = 1;
        if (scalebyMass)
        {
            // scalebyMass scales drag by the target-to-source mass ratio. Example: source mass 2
            // and drag 1 with target mass 0.5 give ratio 0.25 and drag 0.25.
            ratio = toRigidbody.mass / fromRigidbody.mass;
        }
        toRigidbody.drag = fromRigidbody.drag * ratio;
        toRigidbody.angularDrag = fromRigidbody.angularDrag * ratio;
    }
    /// <summary>
    /// map object for Copying a component within Unity.
    /// http://answers.unity3d.com/questions/530178/how-to-get-a-component-from-an-object-and-add-it-t.html
    /// </summary>
    /// <typeparam name="T">type of component</typeparam>
    /// <param name="copyTo">copy To</param>
    /// <param name="copyFrom">copy From</param>
    /// <returns></returns>
    public static T CopyComponent<T>(this T copyTo, T copyFrom) where T : Component
    {
        // Copies only the public fields of copyFrom's runtime type through reflection; properties
        // are not copied. Returns copyTo so calls can be chained.
        System.Type type = copyFrom.GetType();
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (System.Reflection.FieldInfo field in fields)
        {
            field.SetValue(copyTo, field.GetValue(copyFrom));
        }
        return copyTo;
    }

}
