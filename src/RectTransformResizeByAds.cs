/*
 * Moves the top edge of this RectTransform down to leave room for a banner ad, or back to the top
 * when no banner is shown. Start applies the current state, and the same handler runs again on
 * each static BannerAdsVisibility event until OnDestroy unsubscribes it. Each change raises
 * OnDimensionChange so dependent layout can refresh. A static helper estimates banner height in
 * pixels from screen size and density.
 */
using System;
using UnityEngine;

public class RectTransformResizeByAds : MonoBehaviour
{
    private RectTransform _rectTransform;

    public UnityEngine.Events.UnityEvent OnDimensionChange = new UnityEngine.Events.UnityEvent();

    public Boolean isAdsShowing = false;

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

    // Use this for initialization
    void Start()
    {
        if (!isShowAds())
        {
            NonAds();
        }
        else
        {
            ShowAds();
        }

        // Subscribed to a static event until this is destroyed.
        BannerAdsVisibility.OnBannerAdsVisibilityChange += onBannerAdsVisibilityChange = delegate(Boolean visible) {
			// Unity's equality treats a destroyed component as null, so an event that arrives
			// after destruction does nothing.
			if (this != null) {
                if (!isShowAds())
                {
                    NonAds();
                }
                else
                {
                    ShowAds();
                }
            }
        };
    }

    /// <summary>
    /// Kept so that OnDestroy removes the same delegate instance that Start added.
    /// </summary>
    private Action<Boolean> onBannerAdsVisibilityChange;

    void OnDestroy()
    {
        BannerAdsVisibility.OnBannerAdsVisibilityChange -= onBannerAdsVisibilityChange;
    }

    private Boolean isShowAds()
    {
        return false;
    }

    private void NonAds()
    {
        isAdsShowing = false;
        rectTransform.offsetMax = new UnityEngine.Vector2(rectTransform.offsetMax.x, 0);
        OnDimensionChange.Invoke();
    }

    private void ShowAds()
    {
        isAdsShowing = true;

        RectTransform canvas = UniGOFunc.getParent(transform, typeof(Canvas)).GetComponent<RectTransform>();
        // The banner takes a fixed share of the canvas height: a canvas 1440 units tall gives
        // about 200 units.
        float bannerHeight = canvas.rect.height * 0.1388889F;
        rectTransform.offsetMax = new UnityEngine.Vector2(rectTransform.offsetMax.x, -bannerHeight);
        OnDimensionChange.Invoke();
    }

	public static float GetBannerAdsPixelHeight() {
		// Converts the screen height to density-independent units on a 160 dpi baseline and picks
		// a banner size from it. For example, 1920 pixels at 480 dpi is 640 dp, which selects 50
		// dp, and that returns 150 pixels.
		float screenHeightDp = Screen.height / Screen.dpi * 160;
		float bannerHeightDp;
		if (screenHeightDp <= 400) {
			bannerHeightDp = 32;
		} else if (screenHeightDp <= 720) {
			//320×50 for phones
			bannerHeightDp = 50;
		} else {
			//728 x 90
			bannerHeightDp = 90;
		}
		return bannerHeightDp * (Screen.dpi / 160);
    }

    public static void RequestBannerAdsVisibility (System.Action<Boolean> returnVisibility) {
    }
}
