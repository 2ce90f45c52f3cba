/*
 * Runs a seven-day login reward popup: on each calendar day the player collects the reward for
 * their current day index, then may watch a rewarded ad to claim the next day's reward early.
 * DailyRewardPref persists the day index and marks a day as claimed with a key named after the
 * local date, and getDayID reports today's index whether or not it has been claimed. Banner ads
 * are hidden while the popup is enabled unless ads were removed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardController : MonoBehaviour
{

    public Popup popup;
    public Transform collectButton;
    public Transform freeCollectButton;

    public DailyRewardItemController[] items;

    void Start()
    {
        collectButton.gameObject.SetActive(true);
        freeCollectButton.gameObject.SetActive(false);

        UpdateUI(DailyRewardPref.getDayID());
    }

    public static void checkDailyReward()
    {
        if (isAvailable())
        {
            ShowDailyReward();
        }
    }

    public static bool isAvailable()
    {
        int dayID = DailyRewardPref.getDayID();

        // Offered only while today is unclaimed and fewer than seven rewards have been taken, so
        // indices 0 to 6 cover the cycle.
        return (!DailyRewardPref.isTodayRewarded()) && (dayID < 7);
    }

    public static DailyRewardController ShowDailyReward()
    {
        return InstantiatePopup<DailyRewardController>("Daily Reward");
    }

    public static T InstantiatePopup<T>(string resourceName) where T : Object
    {
        // Parents the popup to the canvas with the highest sorting order so it draws above the
        // others; false keeps the prefab's local layout.
        Canvas canvas = FindObjectsOfType<Canvas>().OrderBy(canvas => canvas.sortingOrder).LastOrDefault();
        return Instantiate(Resources.Load<T>(resourceName), canvas.transform, false);
    }

    private void UpdateUI(int dayID)
    {
        // Days before dayID are claimed and show a tick; every other day shows its day text.
        for (int i = 0; i < items.Length; i++)
        {
            if (i < dayID)
            {
                items[i].setTick(true);
            }
            else if (i == dayID)
            {
                items[i].setTick(false);
            }
            else
            {
                items[i].setTick(false);
            }
        }
    }

    public void CollectButton()
    {
        int dayID = DailyRewardPref.getDayID();

        bool todayRewarded = DailyRewardPref.isTodayRewarded();

        // A second collect on the same day grants nothing more; setTodayRewarded also advances the
        // stored index, e.g. from 2 to 3.
        if (!todayRewarded)
        {
            applyReward(dayID);
            DailyRewardPref.setTodayRewarded();
        }

        // Ticks every claimed day, today's included.
        UpdateUI(dayID + 1);

        collectButton.gameObject.SetActive(false);
        freeCollectButton.gameObject.SetActive(true);
    }

    bool freeButton = false;
    bool isFreeBought = false;

    public void FreeCollectButton()
    {
        GlobalFunction.itemVideoRewardAds(() =>
        {
            //before ads

        }, (bool success) =>
        {

            //after ads
            if (success)
            {

                if (!isFreeBought)
                {
                    isFreeBought = true;
                    // After collecting, getDayID still reports today's index, so +1 is the next
                    // day's reward: with stored index 3 after claiming day 2, dayID is 3, reward 3
                    // is granted and the stored index becomes 4, so tomorrow opens on day 4.
                    // isFreeBought limits this to one grant per popup.
                    int dayID = DailyRewardPref.getDayID() + 1;
                    applyReward(dayID);
                    DailyRewardPref.setDayID(dayID + 1);
                }

                popup.hide();
            }

        });
    }

    private static void applyReward(int index)
    {
        // Indices outside 0 to 6 match no case and grant nothing.
        switch (index)
        {
            case 0:
                applyReward(0, 0, 0, 0, 100);
                break;

            case 1:
                applyReward(0, 2, 0, 0, 0);
                break;

            case 2:
                applyReward(0, 0, 1, 1, 0);
                break;

            case 3:
                applyReward(0, 1, 1, 0, 200);
                break;

            case 4:
                applyReward(0, 0, 2, 0, 300);
                break;

            case 5:
                applyReward(1, 0, 2, 0, 300);
                break;

            case 6:
                applyReward(2, 0, 2, 0, 500);
                break;
        }
    }

    private static void applyReward(int health, int superdamage, int shield, int freeze, int coin)
    {
        // Zero counts are skipped; afterwards every CoinViewController in the scene is refreshed
        // to show the new coin total.
        if (health > 0)
        {
            ItemPref.addHealthItem(health);
        }

        if (superdamage > 0)
        {
            ItemPref.addSuperDamageItem(superdamage);
        }

        if (shield > 0)
        {
            ItemPref.addShieldItem(shield);
        }

        if (freeze > 0)
        {
            ItemPref.addFreezeItem(freeze);
        }

        if (coin > 0)
        {
            GamePref.addCoin(coin);
        }

        CoinViewController[] CoinViewControllers = FindObjectsOfType<CoinViewController>();

        foreach (CoinViewController controller in CoinViewControllers)
        {
            controller.updateUI(0f, 0.6f);
        }
    }

    void OnEnable()
    {
        // Hides the banner while the popup is open and OnDisable shows it again; both steps are
        // skipped once ads are removed.
        if (!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showAds(false);
        }
    }

    void OnDisable()
    {
        if (!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showAds(true);
        }
    }
}


public static class DailyRewardPref
{
    private static string todayRewardKey = "todayReward";
    private static string todayRewardDayIDKey = "todayRewardDayID";

    public static bool isTodayRewarded()
    {
        // The local date itself is the PlayerPrefs key, so on a new calendar day this turns false
        // again.
        string today = System.DateTime.Now.ToString("dd/MM/yyyy");

        if (PlayerPrefs.HasKey(today))
        {
            return true;
        }

        return false;
    }

    public static void setTodayRewarded()
    {
        string today = System.DateTime.Now.ToString("dd/MM/yyyy");

        if (!PlayerPrefs.HasKey(today))
        {
            // Advances the index before marking the date, and only on the first call of the day.
            setDayID(getDayID() + 1);
            PlayerPrefs.SetInt(today, 1);
            PlayerPrefs.Save();
        }
    }

    public static int getDayID()
    {
        string today = System.DateTime.Now.ToString("dd/MM/yyyy");

        // Once today is marked, the stored index is already one ahead, so subtracting 1 reports
        // the reward claimed today.
        return PlayerPrefs.HasKey(today) ? PlayerPrefs.GetInt(todayRewardDayIDKey, 0) - 1 : PlayerPrefs.GetInt(todayRewardDayIDKey, 0);
    }

    public static void setDayID(int ID)
    {
        PlayerPrefs.SetInt(todayRewardDayIDKey, ID);
        PlayerPrefs.Save();
    }
}
