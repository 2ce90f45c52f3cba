/*
 * Keeps this wall's top edge inset by 30 units while the parent's ads banner is showing and flush
 * with it otherwise, and applies the inset again whenever the parent reports a dimension change.
 */
using UnityEngine;

public class GameplayWallController : MonoBehaviour
{
    private RectTransform _rectTransform;

    /// <summary>
    /// Caches the RectTransform on first use, so repeated calls from the listener skip the
    /// GetComponent lookup.
    /// </summary>
    private RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        RectTransformResizeByAds ParentAdsResize = GetComponentInParent<RectTransformResizeByAds>();
        if (ParentAdsResize != null)
        {
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, (ParentAdsResize.isAdsShowing ? 30 : 0));
            ParentAdsResize.OnDimensionChange.AddListener(() =>
            {
                rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, (ParentAdsResize.isAdsShowing ? 30 : 0));
            });
        }
    }
}
