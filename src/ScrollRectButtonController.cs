/*
 * Turns a horizontal ScrollRect into a paged carousel. A drag end, a Left/Right button click or an
 * outside setMidChild call always ends with one content child tweened to the viewport centre.
 * ScrollRectDrag supplies the drag start and end. Before each new move, scroll inertia is stopped
 * and any iTween on the content is destroyed, so only one motion drives the content at a time.
 * clampIndex keeps the centred child that many places away from either end, and the arrow buttons
 * are hidden at those limits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ScrollRectButtonController : MonoBehaviour
{
    public ScrollRect scrollRect;
    ScrollRectDrag dragListener;
    public float slowDownSpeed = 13000f;
    public float buttonMoveTime = 0.25f;
    public float fastDragTime = 0f;
    public float fastDragVelocity = 0;
    public float dragStandardSpeed = 2500f;
    public float dragMaximumTime = .8f;
    Button next, back;
    float beginDragTime = 0;
    int startChildID = 0;
    public int clampIndex = 0;
    // Use this for initialization
    void Start()
    {
        if (scrollRect == null)
        {
            // Finds the nearest ScrollRect above this object when none is assigned in the
            // inspector.
            scrollRect = GetComponentInParent<ScrollRect>().GetComponent<ScrollRect>();
        }
        dragListener = scrollRect.GetComponent<ScrollRectDrag>();
        if (dragListener == null)
        {
            dragListener = scrollRect.gameObject.AddComponent<ScrollRectDrag>();
        }
        dragListener.onBeginDrag.AddListener(onBeginDrag);
        dragListener.onEndDrag.AddListener(onEndDrag);

        next = this.transform.Find("Right").GetComponent<Button>();
        back = this.transform.Find("Left").GetComponent<Button>();
        next.onClick.AddListener(() => { nextContent(1); });
        back.onClick.AddListener(() => { nextContent(-1); });
    }

    public RectTransform getMidChild()
    {
        return getChild(0);
    }

    /// <summary>
    /// Compares world-space x of centres. deviation shifts each offset, so a non-zero value finds
    /// the child that would be centred after the content moves by -deviation.
    /// </summary>
    public RectTransform getChild(float deviation)
    {
        var midPoint = getCenterPosition();
        float mindistance = 0;
        RectTransform closest = null;
        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            var child = scrollRect.content.GetChild(i).GetComponent<RectTransform>();
            var childMid = getMidPosition(child);
            var distance = (midPoint - childMid).x + deviation;
            // i == 0 seeds the minimum, so with any children a result is returned; with none the
            // result is null.
            if (i == 0 || Mathf.Abs(distance) < mindistance)
            {
                mindistance = Mathf.Abs(distance);
                closest = child;
            }
        }
        return closest;
    }
    int childID(RectTransform child)
    {
        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            if (scrollRect.content.GetChild(i) == child.transform)
            {
                return i;
            }
        }
        return -1;
    }
    public void setMidChild(int _id, float duration)
    {
        // With 10 children and clampIndex 1, the allowed targets are 1..8: a request for 9 becomes
        // 8 and hides the Right button, and 0 becomes 1 and hides Left.
        var child_id = Mathf.Min(Mathf.Max(0, _id), scrollRect.content.childCount);
        if (child_id < clampIndex)
        {
            child_id = clampIndex;
        }
        else if (scrollRect.content.childCount - 1 - child_id < clampIndex)
        {
            child_id = scrollRect.content.childCount - clampIndex - 1;

        }
        back.gameObject.SetActive(true);
        next.gameObject.SetActive(true);
        if (child_id == clampIndex)
        {
            back.gameObject.SetActive(false);
        }
        else if (child_id == scrollRect.content.childCount - clampIndex - 1)
        {
            next.gameObject.SetActive(false);
        }
        // Inertia and earlier tweens are stopped first, so they cannot pull the content away from
        // the new target.
        scrollRect.StopMovement();
        stopiTween();
        var child = scrollRect.content.GetChild(child_id).GetComponent<RectTransform>();
        var midPoint = getCenterPosition();
        var childMid = getMidPosition(child);
        var distance = (midPoint - childMid).x;
        // A duration of zero or less jumps at once; otherwise the content is tweened by the same x
        // offset with easeOutExpo.
        if (duration <= 0) {
            scrollRect.content.transform.position += new Vector3(distance, 0, 0);
        }
        else
        {
            iTween.MoveBy(scrollRect.content.gameObject, iTween.Hash("x", distance, "easeType", "easeOutExpo", "time", duration));
        }
    }
    public void nextContent(int plus)
    {
        // Steps from the child now nearest the centre, so a press during a tween counts from
        // wherever the content has reached.
        var currentID = childID(getMidChild());
        var nextID = currentID + plus;
        setMidChild(nextID, buttonMoveTime);

    }
    public Vector2 getCenterPosition()
    {
        var parentTransform = scrollRect.transform;
        var parentRect = parentTransform.GetComponent<RectTransform>().rect;
        // Returns the world-space centre of the ScrollRect's own rect, which acts as the viewport
        // centre.
        return parentTransform.TransformPoint(parentRect.center);
    }
    Vector2 getMidPosition(RectTransform rectTransform)
    {
        return rectTransform.TransformPoint((rectTransform.rect.min + (rectTransform.rect.max - rectTransform.rect.min) / 2));
    }

    void onBeginDrag()
    {
        beginDragTime = Time.time;
        stopiTween();
        // Remembers the page centred at drag start, for the quick-flick test in onEndDrag.
        startChildID = childID(getChild(0));
    }
    void onEndDrag()
    {
        float firstVelocity = scrollRect.velocity.x;
        float dragingTime = Time.time - beginDragTime;
        // Estimates how far the release velocity would carry the content. For v = -2500 and
        // slowDownSpeed 13000, t ≈ 2500^0.2 / 13000 ≈ 0.00037 s, so expectDitance ≈ -0.92.
        float slowDownTime = Mathf.Abs(Mathf.Pow(Mathf.Abs(firstVelocity), .2f) / slowDownSpeed);
        float expectDitance = firstVelocity * slowDownTime + slowDownSpeed * slowDownTime * slowDownTime / 2;
        scrollRect.StopMovement();
        stopiTween();
        var moveTime = dragMaximumTime;
        var midChild = getChild(0);
        var midID = childID(midChild);
        // Picks the child that lands closest to the centre once the estimated travel is added.
        var toChild = getChild(-expectDitance);
        var toID = childID(toChild);
        // A short, fast drag that would stay on the starting page moves one page instead. A
        // positive velocity moves toward the lower index.
        if (dragingTime <= fastDragTime && Mathf.Abs(firstVelocity) >= fastDragVelocity && startChildID == toID) //go to next child
        {
            setMidChild(startChildID + (firstVelocity >= 0 ? -1 : 1), moveTime);
        }
        else
        {
            setMidChild(toID, moveTime);
        }
    }
    void stopiTween() {
        // Destroying the components stops their motion; the destruction itself takes effect at the
        // end of the frame.
        var itweens = scrollRect.content.GetComponents<iTween>();
            foreach (var tween in itweens)
            {
                GameObject.Destroy(tween);
            }
    }
}
