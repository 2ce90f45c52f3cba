/*
 * Scales each content child of this ScrollRect by the horizontal distance between its centre and
 * the viewport centre. The update runs when the scroll value changes and when any child's size
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectChildScale : MonoBehaviour
{
    ScrollRect scrollRect;
    RectTransform rectTransform;
    public float scaleTo = .5f ;
    public float startScale = .5f;
    public float endScale = 1f;
    float scaleFrom = 1f;
    // Use this for initialization
    void Start()
    {
        scrollRect = this.GetComponent<ScrollRect>();
        scrollRect.onValueChanged.AddListener((a) => { valueChanged(); });
        rectTransform = this.GetComponent<RectTransform>();
        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            var child = scrollRect.content.GetChild(i).GetComponent<RectTransform>();

            // Listeners go on the children present at Start; children added later are only
            // rescaled when the scroll value changes.
            var listener = child.gameObject.AddComponent<ContentDimensionChangeCallBack>();
            listener.onChange.AddListener(()=>{ valueChanged(); });
        }

    }

    void valueChanged()
    {
        var midPoint = getMid(rectTransform);
        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            var child = scrollRect.content.GetChild(i).GetComponent<RectTransform>();
            var childMid = getMid(child);
            var distance = midPoint - childMid;
            // The half-width is the viewport's half-width in world units (lossyScale times rect
            // width / 2), the same units as the centre distance.
            var scale = getScale(distance.x, rectTransform.lossyScale.x * rectTransform.rect.width / 2);

            child.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
    Vector2 getMid(RectTransform rectTransform)
    {
        return rectTransform.TransformPoint((rectTransform.rect.max + rectTransform.rect.min) / 2);
    }
    /// <summary>
    /// With halfwidth 100 and the defaults, a distance up to 50 gives 1 and 100 or more gives 0.5.
    /// A distance of 75 gives _percent = (75-50)/50 = 0.5, so the scale is 1 + (0.5-1)*0.5 = 0.75.
    /// </summary>
    public float getScale(float _distanceX, float halfwidth){
        var distanceAbs = Mathf.Abs(_distanceX);
        var percent = distanceAbs / halfwidth;
        if(percent <= startScale){
            return scaleFrom;
        }else if (percent >= endScale){
            return scaleTo;
        }else{
            var _percent = (distanceAbs - startScale * halfwidth ) / ((endScale-startScale) * halfwidth);
            return scaleFrom + (scaleTo - scaleFrom) * _percent;
        }
    }

}
