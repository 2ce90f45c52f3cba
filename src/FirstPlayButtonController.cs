/*
 * Offers a coin reward once per local calendar day. The button destroys itself at Start if today's
 * date is already stored, and otherwise shows the amount. Reward adds the coins, refreshes all
 * coin views and stores today's date.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstPlayButtonController : MonoBehaviour
{
    public static int rewardCoin = 200;
    public Text CoinText;
    // Use this for initialization
    void Start()
    {
        if (FirstPlayPref.isTodayRewarded())
        {
            Destroy(this.gameObject);
        }
        else
        {
            CoinText.text = "+" + rewardCoin;
        }
    }
    public static void Reward()
    {
        GamePref.addCoin(rewardCoin);
        CoinViewController.UpdateUIAll(0f, 0.6f);
        FirstPlayPref.setTodayRewarded();
    }
}
public static class FirstPlayPref
{
    static string FirstPlayKey = "Firstplay";
    public static bool isTodayRewarded()
    {
        // Dates are compared as dd/MM/yyyy strings in local time, so the reward comes back when
        // the local day changes; an empty stored value never matches.
        string today = System.DateTime.Now.ToString("dd/MM/yyyy");
        string previous = PlayerPrefs.GetString(FirstPlayKey, "");
        if (!today.Equals(previous))
        {
            return false;
        }
        return true;
    }
    public static void setTodayRewarded()
    {
        PlayerPrefs.SetString(FirstPlayKey, System.DateTime.Now.ToString("dd/MM/yyyy"));
        PlayerPrefs.Save();

    }
}
