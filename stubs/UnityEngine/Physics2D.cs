// Stand-in for Unity's 2D physics types: bodies, colliders and joints hold what is set; no physics is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool simulated { get; set; } = true;
		public RigidbodyType2D bodyType { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public Vector2 centerOfMass { get; set; }

		// Only a dynamic body answers a force: an impulse changes velocity by force/mass, a force by force/mass over one fixed step.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (bodyType == RigidbodyType2D.Dynamic) velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}
		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) { AddForce(transform.rotation * relativeForce, mode); }
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
			if (bodyType == RigidbodyType2D.Dynamic) angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}
	}

	public class PhysicsMaterial2D : Object { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = new Vector2(1f, 1f); }
	public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		public CapsuleDirection2D direction { get; set; }
	}

	public struct JointAngleLimits2D { public float min { get; set; } public float max { get; set; } }
	public struct JointMotor2D { public float motorSpeed { get; set; } public float maxMotorTorque { get; set; } }

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
		public bool enableCollision { get; set; }
		public float breakForce { get; set; } = float.PositiveInfinity;
		public float breakTorque { get; set; } = float.PositiveInfinity;
	}
	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }
		public Vector2 connectedAnchor { get; set; }
		public bool autoConfigureConnectedAnchor { get; set; } = true;
	}
	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useMotor { get; set; }
		public bool useLimits { get; set; }
		public JointMotor2D motor { get; set; }
		public JointAngleLimits2D limits { get; set; }
	}
	public class FixedJoint2D : AnchoredJoint2D
	{
		public float frequency { get; set; }
		public float dampingRatio { get; set; }
	}
	public class DistanceJoint2D : AnchoredJoint2D { }
	public class FrictionJoint2D : AnchoredJoint2D { }
	public class SliderJoint2D : AnchoredJoint2D { }
	public class SpringJoint2D : AnchoredJoint2D { }
	public class WheelJoint2D : AnchoredJoint2D { }
	public class RelativeJoint2D : Joint2D { }
	public class TargetJoint2D : Joint2D { }

	public struct ContactPoint2D
	{
		// collider is the incoming body's, otherCollider the receiving one's.
		public ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider) { this.point = point; this.normal = normal; this.collider = collider; this.otherCollider = otherCollider; }
		public Vector2 point { get; }
		public Vector2 normal { get; }
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
	}

	// The engine makes these; here a test builds one to deliver a collision to OnCollisionEnter2D and the like.
	public class Collision2D
	{
		public Collision2D(Collider2D collider, Vector2 relativeVelocity, params ContactPoint2D[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}
		public Collider2D collider { get; }
		public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Vector2 relativeVelocity { get; }
		public ContactPoint2D[] contacts { get; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) { }
		internal static void Reset() { gravity = new Vector2(0f, -9.81f); }

		// Enabled colliders whose unrotated box about their centre (a box's or capsule's size, a circle's diameter, times the
		// world scale) the ray crosses within distance, nearest first, each with the point where the ray enters it.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			var dir = direction.normalized;
			var hits = new List<KeyValuePair<float, RaycastHit2D>>();
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled) continue;
				Vector2 size = c is BoxCollider2D b ? b.size : c is CapsuleCollider2D k ? k.size : c is CircleCollider2D r ? new Vector2(r.radius, r.radius) * 2 : Vector2.zero;
				Vector3 scale = c.transform.lossyScale, centre = c.transform.TransformPoint(c.offset);
				Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) / 2;
				float near = 0f, far = distance;
				if (Slab(origin.x, dir.x, centre.x - half.x, centre.x + half.x, ref near, ref far) && Slab(origin.y, dir.y, centre.y - half.y, centre.y + half.y, ref near, ref far))
					hits.Add(new KeyValuePair<float, RaycastHit2D>(near, new RaycastHit2D { collider = c, point = origin + dir * near }));
			}
			return hits.OrderBy(h => h.Key).Select(h => h.Value).ToArray();
		}
		// Narrows the ray's [near, far] span to where it lies between min and max on one axis; false once it is empty.
		static bool Slab(float from, float step, float min, float max, ref float near, ref float far)
		{
			if (Mathf.Abs(step) < 1e-6f) return from >= min && from <= max;
			float a = (min - from) / step, b = (max - from) / step;
			near = Mathf.Max(near, Mathf.Min(a, b));
			far = Mathf.Min(far, Mathf.Max(a, b));
			return near <= far;
		}

		// Enabled colliders whose centre (offset in their own space) lies within the circle; shapes are not measured.
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && Vector2.Distance(c.transform.TransformPoint(c.offset), point) <= radius).ToArray();
		}
	}

	public struct LayerMask
	{
		// The project's layers are not at hand; these are the ones the scripts ask for by name, other names give -1.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "StickmanA", 8 }, { "ArrowA", 10 }, { "ArrowB", 11 } };
		public static int NameToLayer(string layerName) { return layers.TryGetValue(layerName, out int layer) ? layer : -1; }
	}
}
