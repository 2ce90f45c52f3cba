/*
 * Makes a UI object break off as a physics body when it starts. With updatePrefab set, it swaps
 * itself for an instance aligned to its canvas position. Otherwise it reparents itself to the
 * canvas and turns its own rigidbody dynamic. Either way the body gets a random impulse from
 * getForce and is destroyed after destroytime, and onBreakOut fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectBreakout : MonoBehaviour
{
    public float destroytime;
    public Vector2 breakForceMin;
    public Vector2 breakForceMax;
    public RectTransform updatePrefab;
    public UnityEvent onBreakOut = new UnityEvent();

    // Use this for initialization
    void Start()
    {

        if (updatePrefab != null)
        {
            var rect = GetComponent<RectTransform>();
            var newObj = Instantiate(updatePrefab.transform, GetComponentInParent<Canvas>().transform, false).GetComponent<RectTransform>();
            newObj.rotation = transform.rotation;
            // Subtracting the new object's world-space centre offset makes the two rect centres
            // coincide whatever the pivots are.
            newObj.position = rect.TransformPoint(rect.rect.center) - newObj.TransformVector(newObj.rect.center);
            var trails = newObj.GetComponentsInChildren<TrailRenderer>(true);
            foreach (var tr in trails)
            {
                // Clearing trails stops a streak from being drawn between where the instance was
                // created and its aligned position.
                tr.Clear();
            }
            var rig = newObj.GetComponent<Rigidbody2D>();
            if (rig != null)
            {
                rig.constraints = RigidbodyConstraints2D.None;
                rig.simulated = true;
                rig.bodyType = RigidbodyType2D.Dynamic;
                rig.AddForce(this.getForce(), ForceMode2D.Impulse);
                Destroy(newObj.gameObject, destroytime);
            }
            else
            {
                Destroy(newObj.gameObject, destroytime);
            }
            Destroy(this.gameObject);
            onBreakOut.Invoke();
        }
        else
        {
            var rig = GetComponent<Rigidbody2D>();
            if (rig != null)
            {
                transform.SetParent(GetComponentInParent<Canvas>().transform);
                rig.constraints = RigidbodyConstraints2D.None;
                rig.simulated = true;
                rig.bodyType = RigidbodyType2D.Dynamic;
                // This impulse is relative to the object's rotation, while the replacement path
                // applies it in world axes.
                rig.AddRelativeForce(getForce(), ForceMode2D.Impulse);
            }
            Destroy(this.gameObject, destroytime);
            onBreakOut.Invoke();
        }
    }

    private Vector2 getForce()
    {
        // A negative X scale marks a mirrored object, so horizontal force flips; e.g. min (2, 5)
        // becomes (-2, 5).
        if (transform.lossyScale.x < 0)
        {
            return Vector2.Lerp(
                new Vector2(-breakForceMin.x, breakForceMin.y),
                new Vector2(-breakForceMax.x, breakForceMax.y),
                Random.Range(0f, 1f)
            );
        }
        else
        {
            return Vector2.Lerp(breakForceMin, breakForceMax, Random.Range(0f, 1f));
        }
    }

    public void Destroy(GameObject obj)
    {
        Destroy((Object)obj);
    }
}
