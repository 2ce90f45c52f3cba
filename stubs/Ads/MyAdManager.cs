// Stand-in for the game's ad service: shows no ad; a rewarded video counts as watched and calls back the named object's method, as the game's own VideoRewardAds answers.
using UnityEngine;

public static class MyAdManager
{
    public static string bannerId = "banner";
    public static string interstialId = "interstitial";
    public static string rewardId = "reward";

    public static void showBanner(string objectName, string methodName, string id, string param)
    {
        Debug.Log("Ads: no banner shown (" + id + ")");
    }

    public static void hideBanner(string id) { }

    public static void showInterstial(string objectName, string methodName, string id, string param)
    {
        Debug.Log("Ads: no interstitial shown (" + id + ")");
    }

    public static void loadReward(string objectName, string methodName, string id, string param) { }

    // No video is shown; it counts as watched: calls objectName's methodName, with param when one is given.
    public static void showReward(string objectName, string methodName, string id, string param = null)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null) return;
        if (string.IsNullOrEmpty(param)) target.SendMessage(methodName);
        else target.SendMessage(methodName, param);
    }
}
