/*
 * Saves and restores the HingeJoint2D settings of a hierarchy as text, one JSON object per line.
 * Export turns each hinge among the objects UniGOFunc.getAllChildren returns into a StickmanJoint
 * and serializes it. Import parses each non-blank line back and applies it to every child hinge
 * whose GameObject name matches, ignoring case. Infinite values are held as PositiveInfinity
 * inside StickmanJoint and become float.MaxValue when written back to a hinge.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class JointUtility {
    public static string toJson(GameObject gameObject) {
        return toJson(getAllJoint(UniGOFunc.getAllChildren(gameObject), null));
    }
    public static void fromJson(GameObject gameObject, string json) {
        applyJoints(gameObject, fromJson(json));
    }
    public static StickmanJoint[] fromJson(string json) {
        List<StickmanJoint> joints = new List<StickmanJoint>();
        // Splits on '\n' only, matching toJson's separator; blank lines are skipped and lines that
        // parse to null are dropped.
        string[] lines = json.Split(new char[] { '\n' });
        foreach (string line in lines) {
            if (line.Trim().Length == 0) continue;
            StickmanJoint joint = JsonUtility.FromJson(line, typeof(StickmanJoint)) as StickmanJoint;
            if (joint != null) {
                joints.Add(joint);
            }
        }
        return joints.ToArray();
    }
    public static void applyJoints(GameObject gameObject, StickmanJoint[] joints) {
        GameObject[] children = UniGOFunc.getAllChildren(gameObject);
        foreach (GameObject child in children) {
            HingeJoint2D hinge = child.GetComponent<HingeJoint2D>();
            if (hinge == null) continue;
            // Children with no hinge, or whose name has no saved entry, keep their current
            // settings.
            StickmanJoint joint = getJointByName(child.name, joints);
            if (joint == null) continue;
            joint.applyToJoint(hinge, true, true, true);
        }
    }
    private static StickmanJoint getJointByName(string name, StickmanJoint[] joints) {
        // Linear, case-insensitive search; when names are duplicated, the first entry wins.
        foreach (StickmanJoint joint in joints) {
            if (joint.name.ToLower().Equals(name.ToLower())) {
                return joint;
            }
        }
        return null;
    }
    public static StickmanJoint[] getAllJoint(GameObject[] list, string childImage = null) {
        List<StickmanJoint> joints = new List<StickmanJoint>();
        foreach (GameObject item in list) {
            HingeJoint2D hinge = item.GetComponent<HingeJoint2D>();
            if (hinge == null) continue;
            // childImage is passed on so limits can be shifted by that child's rotation;
            // toJson(GameObject) passes null.
            joints.Add(new StickmanJoint(hinge, childImage));
        }
        return joints.ToArray();
    }
    private static string toJson(StickmanJoint[] jointParameters) {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < jointParameters.Length; i++) {
            builder.Append(JsonUtility.ToJson(jointParameters[i]) + "\n");
        }
        return builder.ToString();
    }
    public class StickmanJoint {
        public string name;
        public bool useMotor;
        public bool useLimit;
        public float motorSpeed;
        public float maxMotorTorque;
        public float limitMin;
        public float limitMax;
        public float breakForce;
        public float breakTorque;
        public StickmanJoint(string name, bool useMotor, float motorSpeed, float maxMotorTorque, bool useLimit, float limitMin, float limitMax, float breakForce, float breakTorque) {
            this.name = name;
            this.useMotor = useMotor;
            this.useLimit = useLimit;
            this.motorSpeed = motorSpeed;
            this.maxMotorTorque = maxMotorTorque;
            this.limitMin = limitMin;
            this.limitMax = limitMax;
            this.breakForce = breakForce;
            this.breakTorque = breakTorque;
        }
        /// <summary>
        /// The name is taken from the joint's transform, the same name applyJoints matches against.
        /// </summary>
        public StickmanJoint(HingeJoint2D joint, string childImage = null) {
            name = joint.transform.name;
            useMotor = joint.useMotor;
            useLimit = joint.useLimits;
            motorSpeed = inInfinity(joint.motor.motorSpeed);
            maxMotorTorque = inInfinity(joint.motor.maxMotorTorque);
            limitMin = inInfinity(joint.limits.min);
            limitMax = inInfinity(joint.limits.max);
            breakForce = inInfinity(joint.breakForce);
            breakTorque = inInfinity(joint.breakTorque);
            if (childImage != null) {
                Transform image = joint.transform.Find(childImage);
                if (image != null) {
                    // Adds the image's signed z rotation to both limits. E.g. a -30° rotation
                    // gives a quaternion z below 0 and an euler z of 330, so getZAngle returns
                    // -30.
                    float angle = getZAngle(image.localRotation.z, image.localRotation.eulerAngles.z);
                    limitMin += angle;
                    limitMax += angle;
                }
            }
        }
        private float getZAngle(float quaternionZ, float eulerZ) {
            if (quaternionZ >= 0) return eulerZ;
            return eulerZ - 360;
        }
        /// <summary>
        /// Maps either infinity, and float.MaxValue, to PositiveInfinity; e.g. MaxValue read from a
        /// hinge is stored as Infinity.
        /// </summary>
        private float inInfinity(float value) {
            if (float.IsInfinity(value) || value == float.MaxValue) return float.PositiveInfinity;
            return value;
        }
        /// <summary>
        /// Inverse step used when applying: any infinity becomes float.MaxValue, and other values
        /// pass through.
        /// </summary>
        private float outInfinity(float value) {
            if (float.IsInfinity(value)) return float.MaxValue;
            return value;
        }
        /// <summary>
        /// The three flags choose which groups of settings are written; applyJoints sets all of
        /// them.
        /// </summary>
        public void applyToJoint(HingeJoint2D joint, bool limit = true, bool motor = true, bool breakforce = true) {
            if (limit) {
                // JointAngleLimits2D and JointMotor2D are structs, so each is copied, edited and
                // assigned back to reach the hinge.
                JointAngleLimits2D limits = joint.limits;
                limits.min = outInfinity(limitMin);
                limits.max = outInfinity(limitMax);
                joint.limits = limits;
                joint.useLimits = useLimit;
            }
            if (motor) {
                JointMotor2D jointMotor = joint.motor;
                jointMotor.motorSpeed = outInfinity(motorSpeed);
                jointMotor.maxMotorTorque = outInfinity(maxMotorTorque);
                joint.motor = jointMotor;
                joint.useMotor = useMotor;
            }
            if (breakforce) {
                joint.breakForce = outInfinity(breakForce);
                joint.breakTorque = outInfinity(breakTorque);
            }
        }
    }
}
