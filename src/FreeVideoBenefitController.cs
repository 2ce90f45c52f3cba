/*
 * Offers up to three rewarded-video bonuses per day: 200 coins, then 20 diamonds, then 500 coins.
 * PlayerPrefs holds the claimed count and the date of the last reset. isAvailable resets the count
 * when the stored date differs from today, and ShowNotification opens the popup on the step that
 * matches the count. Each successful video grants that step's reward, records the new count and
 * moves the view on; the third one closes the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeVideoBenefitController : MonoBehaviour
{
    public Text[] Coin1Text;
    public Text[] Diamond2Text;
    public Text[] Coin3Text;
    public Transform Content1;
    public Transform Content2;
    public Transform Content3;
    public Popup Popup;
    int bonusCoin1 = 200;
    int bonusDiamond2 = 20;
    int bonusCoin3 = 500;
    /// <summary>
    /// The key alone stores the reset date as text; the key plus "Count" stores how many bonuses
    /// have been claimed.
    /// </summary>
    static string FreeVideoBenefitKey = "FVBenefit";

    void Start()
    {
        foreach (var item in Coin1Text)
        {
            item.text ="+"+ bonusCoin1.ToString();
        }
        foreach (var item in Diamond2Text)
        {
            item.text = "+" + bonusDiamond2.ToString();
        }
        foreach (var item in Coin3Text)
        {
            item.text = "+" + bonusCoin3.ToString();
        }
    }
    /// <summary>
    /// A value of 0 shows the first offer and 1 the second; any other value, including 3 or a
    /// negative number, shows the third.
    /// </summary>
    public void SetView(int index)
    {
        if (index == 0)
        {
            Content1.gameObject.SetActive(true);
            Content2.gameObject.SetActive(false);
            Content3.gameObject.SetActive(false);
        }
        else if (index == 1)
        {
            Content1.gameObject.SetActive(false);
            Content2.gameObject.SetActive(true);
            Content3.gameObject.SetActive(false);
        }
        else
        {
            Content1.gameObject.SetActive(false);
            Content2.gameObject.SetActive(false);
            Content3.gameObject.SetActive(true);
        }
    }

    public void Button1Clicked()
    {
        Debug.Log("Button1Clicked");
        GlobalFunction.itemVideoRewardAds(() =>
        {
        }, (success) =>
        {
            if (success)
            {
                GamePref.addCoin(bonusCoin1);
                CoinViewController.UpdateUIAll();
                SetView(1);
                SetVideoBenefitCount(1);
            }
        });
    }

    public void Button2Clicked()
    {
        Debug.Log("Button2Clicked");
        GlobalFunction.itemVideoRewardAds(() =>
        {
        }, (success) =>
        {
            if (success)
            {
                GamePref.addDiamond(bonusDiamond2);
                DiamondController.UpdateUIAll();
                SetView(2);
                SetVideoBenefitCount(2);
            }
        });
    }
    public void Button3Clicked()
    {
        Debug.Log("Button3Clicked");
        GlobalFunction.itemVideoRewardAds(() =>
        {
        }, (success) =>
        {
            if (success)
            {
                GamePref.addCoin(bonusCoin3);
                CoinViewController.UpdateUIAll();
                Popup.hide();
                SetVideoBenefitCount(3);
            }
        });
    }

    void OnDisable()
    {
        // Disabling destroys the popup, so each showing builds a new instance through
        // ShowNotification.
        Destroy(gameObject);
    }
    public static bool isAvailable()
    {
        var now = DateTime.Now.ToString("dd/MM/yyyy");

        var lastTime = PlayerPrefs.GetString(FreeVideoBenefitKey, "");

        // Any difference from today's string resets the count, including when nothing has been
        // stored yet.
        if (!lastTime.Equals(now))
        {
            SetVideoBenefitCount(0);
            PlayerPrefs.SetString(FreeVideoBenefitKey, now);
            PlayerPrefs.Save();
        }
        // Example: after the third video the count is 3, so this returns false; after two videos
        // it is 2 and the bonus is still offered.
        if (GetFreeVideoBenefitCount() > 2) return false;
        return true;
    }
    public static int GetFreeVideoBenefitCount()
    {
        return PlayerPrefs.GetInt(FreeVideoBenefitKey + "Count", 0);
    }

    public static void SetVideoBenefitCount(int Count)
    {
        PlayerPrefs.SetInt(FreeVideoBenefitKey + "Count", Count);
        PlayerPrefs.Save();
    }
    public static FreeVideoBenefitController ShowNotification()
    {
        var claimedCount = GetFreeVideoBenefitCount();
        var pop= UniGOFunc.InstantiatePopupAdsSize<FreeVideoBenefitController>("Free Video Benefit");
        pop.SetView(claimedCount);
        return pop; 
    }
}
