/*
 * Applies a death impulse to a ragdoll. The hit body gets the incoming force, and each configured
 * body part gets its own impulse. All of these are scaled by where the hit landed between the top
 * and bottom contact markers and by how strong the hit was.
 */
using UnityEngine;

public class StickmanDieAnimation : MonoBehaviour {
    [System.Serializable]
    public class BodyPartForce {
        public float Force;
        public float ForceAngle;
        public bool isLocalAngle;
        public Transform transform;
        public float TopContactScale = 1;
        public float BottomContactScale = 1;
    }
    public BodyPartForce[] BodyPartsForce;
    public Transform CenterContactForce;
    public Transform TopContactForce;
    public Transform BottomContactForce;
    public float StandardContactForce;
    public float TopContactForceScale = 1;
    public float BottomContactForceScale = 1;
    public float ContactForceScale = 1;
    public float ForceScale;
    public float MaximumForce = 500;
    private void Start() {
       
    }
    public void Animate(Collider2D coll, Vector2 force) {
        // Waits until the collider is gone or has a rigidbody; if the collider was destroyed, no
        // force is applied.
        StartCoroutine(UniGOFunc.WaitCoroutine(() => coll == null || coll.attachedRigidbody != null, () => {
            if (coll == null) return;
            bool Lflip = this.transform.lossyScale.x < 0;
            float cont = 1;
            float y = coll.attachedRigidbody.transform.TransformPoint(coll.attachedRigidbody.centerOfMass).y;
            float cy = CenterContactForce.position.y;
            // cont is a signed height fraction: 0 to 1 toward the top marker, 0 to -1 toward the
            // bottom. E.g. center 0, top 2 and hit at 1 give 0.5, and with TopContactForceScale 3
            // ContactScale becomes 2.
            if (y >= cy) {
                float ty = TopContactForce.position.y;
                cont = Mathf.Clamp(Mathf.Abs((y - cy) / (ty - cy)), 0, 1);
            } else {
                float ty = BottomContactForce.position.y;
                cont = -Mathf.Clamp(Mathf.Abs((y - cy) / (ty - cy)), 0, 1);
            }
            float ContactScale = cont >= 0 ? Mathf.Lerp(1, TopContactForceScale, cont) : Mathf.Lerp(1, BottomContactForceScale, -cont);
            float flip = Lflip ? -1 : 1;
            // E.g. a force of magnitude 200 with StandardContactForce 100 doubles every part
            // impulse.
            float forceScale = force.magnitude / StandardContactForce;
            for (int i = 0; i < BodyPartsForce.Length; i++) {
                BodyPartForce body = BodyPartsForce[i];
                Rigidbody2D rig = body.transform.GetComponent<Rigidbody2D>();
                if (rig != null) {
                    float PartContactScale = cont >= 0 ? Mathf.Lerp(1, body.TopContactScale, cont) : Mathf.Lerp(1, body.BottomContactScale, -cont);
                    // Local angles rotate the part's own x axis; world angles rotate straight up,
                    // mirrored by flip when the character is scaled negatively in x.
                    Vector2 PartForce = body.isLocalAngle ? (Vector2)((body.transform.TransformPoint(Quaternion.Euler(0, 0, body.ForceAngle) * new Vector3(1, 0)) - body.transform.TransformPoint(Vector2.zero)).normalized * body.Force) : (Vector2)(Quaternion.Euler(0, 0, -flip * body.ForceAngle) * new Vector2(0, body.Force));
                    rig.AddForce(PartForce * ForceScale * PartContactScale * forceScale, ForceMode2D.Impulse);
                }
            }
            // Only the hit body's impulse is capped at MaximumForce in length.
            coll.attachedRigidbody.AddForce(Vector2.ClampMagnitude(force * ContactForceScale * ContactScale * ForceScale,MaximumForce), ForceMode2D.Impulse);
        }));
    }
}
