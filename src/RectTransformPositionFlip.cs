/*
 * Mirrors UI elements left to right within their parent by reflecting anchors, pivot and x
 * position while keeping their size.
 */
using UnityEngine;

public class RectTransformPositionFlip : MonoBehaviour
{
    public RectTransform[] rectTransforms;
    void Awake()
    {
    }
    public void flipAllRectTransforms()
    {
        foreach(RectTransform rect in rectTransforms)
        {
            flipPosition(rect);
        }
    }
    public void flipPosition(RectTransform rectTransform)
    {
        Vector2 anchorMin = rectTransform.anchorMin;
        Vector2 anchorMax = rectTransform.anchorMax;
        Vector2 pivot = rectTransform.pivot;
        Vector2 position = rectTransform.anchoredPosition;
        Vector2 size = rectTransform.rect.size;

        // Anchors are reflected around 0.5 with min and max swapped so min stays below max; e.g.
        // 0.1 to 0.3 becomes 0.7 to 0.9, and a pivot x of 0.2 becomes 0.8.
        rectTransform.anchorMin = new Vector2(1 - anchorMax.x, anchorMin.y);
        rectTransform.anchorMax = new Vector2(1 - anchorMin.x, anchorMax.y);
        rectTransform.pivot = new Vector2(1 - pivot.x, pivot.y);
        // Restores the width and height measured before the anchors changed.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);

        RectTransform parentRectTransform = rectTransform.parent.GetComponent<RectTransform>();
        if (parentRectTransform != null)
        {
            // With anchors and pivot mirrored, negating the anchored x puts the element at the
            // mirrored spot; e.g. 40 from a left anchor becomes -40 from the matching right
            // anchor.
            rectTransform.anchoredPosition = new Vector2(-position.x, position.y);
        }
        else
        {
            rectTransform.localPosition = new Vector3(-rectTransform.localPosition.x, rectTransform.localPosition.y, rectTransform.localPosition.z);
        }
    }
}
