// Stand-in for the game's ad service: shows no ad; a reward calls back the named object's method, and only while a test sets MyAdManager.TestRewardsGranted.
using UnityEngine;

public static class MyAdManager
{
    // Test control: while true showReward grants its reward; false, as at start, grants none.
    public static bool TestRewardsGranted;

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

    // A granted reward calls objectName's methodName, with param when one is given; no reward calls nothing.
    public static void showReward(string objectName, string methodName, string id, string param = null)
    {
        if (!TestRewardsGranted)
        {
            Debug.Log("Ads: no reward video shown (" + id + ")");
            return;
        }
        GameObject target = GameObject.Find(objectName);
        if (target == null) return;
        if (string.IsNullOrEmpty(param)) target.SendMessage(methodName);
        else target.SendMessage(methodName, param);
    }
}
