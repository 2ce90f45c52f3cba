/*
 * Defines a ScriptableObject base for achievements whose progress, claim count and dates are
 * stored in integer and string preferences keyed by prefKey plus a suffix. The preference wrappers
 * are created on first access, so prefKey must be set before any of them is read. init resets the
 * counter to defaultValue the first time it runs on a new calendar day when rewardOnceADay is set,
 * then calls the subclass's resetArchievement. setPicked records today's date, pays the bonus
 * coins, opens an optional chest, refreshes coin views and bumps the claim count. When rewards are
 * not daily, it resets the counter instead of blocking repeat claims.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class ArchievementInterface : ScriptableObject
{
    public int maximumValue;
    public int defaultValue;
    public int bonusCoins;
    [NonSerialized]
    public int completedOrder;
    public string prefKey;
    public string bonusCoinPrefKey = "";
    private GameIntegerPreference _pref = null;
    private GameIntegerPreference _rewardedCount = null;
    private GameStringPreference _pickedRewardTime = null;
    private GameStringPreference _resetRewardToday = null;
    public int chestID = -1;
    public bool rewardOnceADay = true;
    public GameIntegerPreference pref
    {
        get
        {
            if (_pref == null)
            {
                _pref = new GameIntegerPreference(prefKey + "value", defaultValue);
            }

            return _pref;
        }
    }
    public GameIntegerPreference rewardedCount
    {
        get
        {
            if (_rewardedCount == null)
            {
                _rewardedCount = new GameIntegerPreference(prefKey + "count", 0);
            }

            return _rewardedCount;
        }
    }
    public GameStringPreference pickedRewardTime
    {
        get
        {
            if (_pickedRewardTime == null)
            {
                _pickedRewardTime = new GameStringPreference(prefKey + "time", null);
            }

            return _pickedRewardTime;
        }
    }
    public GameStringPreference resetRewardToday
    {
        get
        {
            if (_resetRewardToday == null)
            {
                _resetRewardToday = new GameStringPreference(prefKey + "check", null);
            }

            return _resetRewardToday;
        }
    }
    public void init()
    {
        UpdateTodayAchievement();
    }
    public void addCount(int add)
    {
        pref.setValue(pref.getValue() + add);
    }
    public int getBonusCoin()
    {
        // A non-empty bonusCoinPrefKey that already exists in PlayerPrefs overrides the serialized
        // bonusCoins; otherwise the asset value is used.
        if (bonusCoinPrefKey != null && bonusCoinPrefKey.Length > 0 && PlayerPrefs.HasKey(bonusCoinPrefKey))
        {
            return PlayerPrefs.GetInt(bonusCoinPrefKey, bonusCoins);
        }
        else
        {
            return bonusCoins;
        }
    }
    public void setPicked()
    {
        // With daily rewards, a second claim on the same day returns before anything is paid or
        // recorded.
        if (rewardOnceADay && isPickedRewardToday()) return;
        // Uses local time in dd/MM/yyyy form; isPickedRewardToday and UpdateTodayAchievement
        // compare the same format as plain strings, so all three must stay identical.
        string todayString = DateTime.Now.ToString("dd/MM/yyyy");
        pickedRewardTime.setValue(todayString);
        GamePref.addCoin(getBonusCoin());
        if (chestID >= 0)
        {
            // A negative chestID means no chest; otherwise it indexes ShopChestList.chests
            // directly and must be a valid index there.
            ShopChestList.Chest chest = ShopChestList.chests[chestID];
            chest.addNumber(1);
            chest.Open();
        }
        foreach (CoinViewController viewController in FindObjectsOfType<CoinViewController>())
        {
            viewController.updateUI(0, 0.6f);
        }
        rewardedCount.setValue(rewardedCount.getValue() + 1);
        if (!rewardOnceADay)
        {
            // Non-daily rewards reset the counter, so progress starts over after each claim.
            pref.setValue(pref.defaultValue);
        }
    }
    public bool isPickedRewardToday()
    {
        string todayString = DateTime.Now.ToString("dd/MM/yyyy");
        return pickedRewardTime.getValue().Equals(todayString);
    }
    private void UpdateTodayAchievement()
    {
        if (!rewardOnceADay) return;
        string todayString = DateTime.Now.ToString("dd/MM/yyyy");
        // The check key holds the last date a reset ran, so the reset happens at most once per
        // date.
        if (!resetRewardToday.getValue().Equals(todayString))
        {
            resetRewardToday.setValue(todayString);
            pref.setValue(defaultValue);
            resetArchievement();
        }
    }

    public abstract string description();
    public abstract void resetArchievement();
}
