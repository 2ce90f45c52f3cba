/*
 * Draws two UI line segments from point1 and point2 to center: each LateUpdate converts the world
 * positions into this object's local space and stretches the first two children between them.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LineDrawer : MonoBehaviour
{

    public Transform point1;
    public Transform point2;
    public Transform center;
    private RectTransform line1;
    private RectTransform line2;
    private bool released = false;

    void Start()
    {
        this.line1 = transform.GetChild(0).GetComponent<RectTransform>();
        this.line2 = transform.GetChild(1).GetComponent<RectTransform>();
    }

    void LateUpdate()
    {
        setLine(line1, point1.position, center.position);
        setLine(line2, point2.position, center.position);
    }

    void setLine(RectTransform line, Vector2 _from, Vector2 _to)
    {
        Vector2 from = transform.InverseTransformPoint(_from);
        Vector2 to = transform.InverseTransformPoint(_to);

        Vector2 diff = to - from;

        // Each line starts at its origin, is rotated to the difference vector and widened to its
        // length, so its pivot must sit at its left end.
        line.anchoredPosition = from;
        line.localRotation = UniversalFunc.vector2toQuaternion(diff, 0f);
        line.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, diff.magnitude);
    }

    public void reset()
    {
        released = true;
    }

    public void DestroyLine()
    {
        // Both lines collapse to the midpoint of the two ends, and removing the component stops
        // LateUpdate from moving them again.
        setLine(line1, point1.position, Vector3.Lerp(point1.position, point2.position, 0.5f));
        setLine(line2, point2.position, Vector3.Lerp(point1.position, point2.position, 0.5f));
        Destroy(this);
    }
}
