using System;
using UnityEngine;

/// <summary>
/// Stores whether ads are removed as an int flag in PlayerPrefs, turns ads off and raises
/// OnRemoveAd the first time it is set.
/// </summary>
public static class RemoveAdsPref
{
    static string RemoveAdsKey = "RemoveAds";
    public static System.Action OnRemoveAd = () =>
    {
    };

    public static bool IsAdRemoved()
    {
        return PlayerPrefs.GetInt(RemoveAdsKey, 0) == 1;
    }

    public static void RemoveAds()
    {
        // Later calls return before saving, so OnRemoveAd is raised only once.
        if(IsAdRemoved())
            return;
        
        PlayerPrefs.SetInt(RemoveAdsKey, 1);
        PlayerPrefs.Save();
        
        GlobalFunction.showAds(false);

        OnRemoveAd();
    }
}
