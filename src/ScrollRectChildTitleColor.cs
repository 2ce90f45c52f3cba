/*
 * Fades the "Title" text of each scroll content child by its horizontal distance from the view's
 * center. valueChanged recomputes every alpha when the scroll moves, and also when a child's size
 * changes through the callback component attached at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScrollRectChildTitleColor : MonoBehaviour
{

    ScrollRect scrollRect;
    RectTransform rectTransform;

    public float scaleTo = 0.5f;

    public float startScale = 0.5f;
    public float endScale = 1f;
    float scaleFrom = 1f;

    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.onValueChanged.AddListener((Vector2 a) =>
        {
            valueChanged();
        });
        rectTransform = GetComponent<RectTransform>();

        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            RectTransform child = scrollRect.content.GetChild(i).GetComponent<RectTransform>();
            // Size changes shift the children's centers without a scroll event, so each child
            // reports them too.
            ContentDimensionChangeCallBack callBack = child.gameObject.AddComponent<ContentDimensionChangeCallBack>();

            callBack.onChange.AddListener(delegate
            {
                valueChanged();
            });
        }
    }

    void valueChanged()
    {
        Vector2 thisMid = getMid(rectTransform);
        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            RectTransform child = scrollRect.content.GetChild(i).GetComponent<RectTransform>();
            Vector2 childMid = getMid(child);

            Vector2 distance = thisMid - childMid;

            // Both centers come from TransformPoint, so the half width is scaled by lossyScale to
            // be in the same world units. The result of getScale is used as the alpha.
            float alpha = getScale(distance.x, rectTransform.lossyScale.x * rectTransform.rect.width / 2f);

            // Each child needs a descendant named "Title" holding a Text, or this lookup fails.
            Text title = child.transform.Find("Title").GetComponentInChildren<Text>();
            Color color = title.color;
            color.a = alpha;
            title.color = color;
        }
    }

    Vector2 getMid(RectTransform rectTransform)
    {
        // Center of the rect in world space, taken from the midpoint of its local min and max
        // corners.
        return rectTransform.TransformPoint((rectTransform.rect.max + rectTransform.rect.min) / 2);
    }

    /// <summary>
    /// Maps distance as a fraction of the half width: up to startScale gives scaleFrom (1), from
    /// endScale on gives scaleTo, with a linear blend between.
    /// </summary>
    public float getScale(float _distanceX, float halfwidth)
    {
        float distanceX = Mathf.Abs(_distanceX);
        float x = distanceX / halfwidth;

        if (x <= startScale)
            return scaleFrom;
        else if (x >= endScale)
        {

            return scaleTo;
        }
        else
        {
            // With half width 200 and distance 150, x is 0.75 and progress is (150 - 100) / 100 =
            // 0.5, giving 1 + (0.5 - 1) * 0.5 = 0.75.
            float progress = (distanceX - startScale * halfwidth) / ((endScale - startScale) * halfwidth);
            return scaleFrom + (scaleTo - scaleFrom) * progress;
        }
    }
}
