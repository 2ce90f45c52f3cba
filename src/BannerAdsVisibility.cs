/*
 * Tracks banner ad visibility and hides banners that appear after ads were removed.
 */
using System;
using UnityEngine;

public static class BannerAdsVisibility
{

    public static bool AdsVisible = false;

    public static Action<bool> OnBannerAdsVisibilityChange = (visible) =>
    {
        AdsVisible = visible;

        if (visible && RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showAds(false);
        }
    };

    public static Action<bool> OnBannerAdsVisibilityChangeListener =
        visible =>
        {
            // Reads the field at call time, so reassigning OnBannerAdsVisibilityChange changes
            // what this listener does.
            OnBannerAdsVisibilityChange(visible);
        };

    private static bool Initialized = false;

    public static void Init()
    {

    }
}
