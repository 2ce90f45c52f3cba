/*
 * Prompts the player to rate the game on every fifth call of showRateMe, until the player rates or
 * picks never. Both outcomes are stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateMeController : MonoBehaviour
{
    [System.NonSerialized]
    public Popup popup;
    public Text Description;

    static string rateMeKey = "rate me";
    static string rateMeCountKey = "rate me count";

    static int coinForRate = 500;
    static int rateMeClamp = 4;

    void Awake()
    {
        popup = GetComponent<Popup>();
    }

    void Start()
    {
        // The localized text is a format string that receives the 500-coin bonus.
        Description.text = string.Format(GameLanguage.getText("RateMeDescription"), coinForRate);
    }

    public void rate()
    {
        GlobalFunction.rateButton();

        setRated();
        popup.hide();

        GamePref.addCoin(coinForRate);
        foreach(CoinViewController coinViewController in FindObjectsOfType<CoinViewController>())
        {
            coinViewController.updateUI(0, 0.6f);
        }
    }

    public void later()
    {
        popup.hide();
    }

    public void never()
    {
        // Marking as rated here blocks all further prompts, even though no coins are given.
        setRated();
        popup.hide();
    }

    public static bool showRateMe()
    {
        if (isRated())
        {
            return false;
        }
        else
        {
            // With a clamp of 4, calls one to four raise the count from 0 to 4 and return false;
            // the fifth call sees 4, resets it to 0 and shows the popup.
            if (getRateMeCount() >= rateMeClamp)
            {
                RateMeController.addRateMeCount(-getRateMeCount());

                Instantiate(Resources.Load<RateMeController>("Rate Me"), UniGOFunc.upperCanvas().transform, false);
                return true;
            }
            else
            {
                addRateMeCount(1);
                return false;
            }
        }
    }

    public static bool isRated()
    {
        // Only the key's presence matters, so any stored value counts as rated.
        return PlayerPrefs.HasKey(rateMeKey);
    }

    public static void setRated()
    {
        PlayerPrefs.SetString(rateMeKey, "rated");
        PlayerPrefs.Save();
    }

    public static int getRateMeCount()
    {
        return PlayerPrefs.GetInt(rateMeCountKey, 0);
    }

    public static void addRateMeCount(int add)
    {
        PlayerPrefs.SetInt(rateMeCountKey, getRateMeCount() + add);
        PlayerPrefs.Save();
    }
}
