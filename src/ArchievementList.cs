/*
 * Keeps a singleton list of achievement entries, created on first access; each entry pairs a
 * Resources asset name with a numeric type that groups tiers of the same goal. An entry loads its
 * asset on first access through script and runs its init, which performs any daily reset. Each add
 * method forwards to addAchievementCount with a fixed type; that method adds the amount to every
 * entry of that type and reports whether any of them crossed its maximum on this call.
 * hasUnClaimedAchievement scans all entries for one that has reached its maximum and isn't already
 * claimed today.
 */
using System;
using System.Linq;
using UnityEngine;

public class ArchievementList
{
    private static ArchievementList _instance;
    public static ArchievementList instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ArchievementList();
            }

            return _instance;
        }
    }
    [Serializable]
    public class ArchievementInfo
    {
        public string scriptName;
        public int type;
        private ArchievementInterface _script;
        public ArchievementInterface script
        {
            get
            {
                if (_script == null)
                {
                    // Resources.Load returns null when no asset of that name and type is under a
                    // Resources folder, so scriptName must match an asset; since the result is
                    // cached, init runs once per entry.
                    _script = Resources.Load<ArchievementInterface>(scriptName);
                    _script.init();
                }

                return _script;
            }
        }
    }
    /// <summary>
    /// Type numbers tie entries to the add methods below, and entries sharing a type advance
    /// together, e.g. all three kill-enemy tiers rise by the same amount. Types 7 to 11 hold one
    /// entry each and change only through setOnlineTopAchievement.
    /// </summary>
    public ArchievementInfo[] archievements = {
        new ArchievementInfo(){scriptName = "KillEnemyArchievement50", type = 0},
        new ArchievementInfo(){scriptName = "KillEnemyArchievement150", type = 0},
        new ArchievementInfo(){scriptName = "KillEnemyArchievement500", type = 0},
        new ArchievementInfo(){scriptName = "HeadshotArchievement30", type = 1},
        new ArchievementInfo(){scriptName = "HeadshotArchievement150", type = 1},
        new ArchievementInfo(){scriptName = "HeadshotArchievement500", type = 1},
        new ArchievementInfo(){scriptName = "HighScoreArchievement2", type = 2},
        new ArchievementInfo(){scriptName = "HighScoreArchievement10", type = 2},
        new ArchievementInfo(){scriptName = "UseItemArchievement10", type = 3},
        new ArchievementInfo(){scriptName = "UseItemArchievement30", type = 3},
        new ArchievementInfo(){scriptName = "UseItemArchievement50", type = 3},
        new ArchievementInfo(){scriptName = "UseItemArchievement100", type = 3},
        new ArchievementInfo(){scriptName = "PlayTwoPlayerModeArchievement5", type = 4},
        new ArchievementInfo(){scriptName = "PlayTwoPlayerModeArchievement20", type = 4},
        new ArchievementInfo(){scriptName = "PlayTwoPlayerModeArchievement50", type = 4},
        new ArchievementInfo(){scriptName = "UseWeaponKillEnemyArchievement30", type = 5},
        new ArchievementInfo(){scriptName = "UseWeaponKillEnemyArchievement100", type = 5},
        new ArchievementInfo(){scriptName = "BuyCoinsAchievement", type = 6},
        new ArchievementInfo(){scriptName = "OnlineTopAchievement1", type = 7},
        new ArchievementInfo(){scriptName = "OnlineTopAchievement2", type = 8},
        new ArchievementInfo(){scriptName = "OnlineTopAchievement3", type = 9},
        new ArchievementInfo(){scriptName = "OnlineTopAchievement4", type = 10},
        new ArchievementInfo(){scriptName = "OnlineTopAchievement5", type = 11},
        new ArchievementInfo(){scriptName = "PlayMultiplayerModeAchievement1", type = 12},
        new ArchievementInfo(){scriptName = "PlayMultiplayerModeAchievement2", type = 12},
        new ArchievementInfo(){scriptName = "PlayMultiplayerModeAchievement3", type = 12},
        new ArchievementInfo(){scriptName = "WinMultiplayerModeAchievement1", type = 13},
        new ArchievementInfo(){scriptName = "WinMultiplayerModeAchievement2", type = 13},
        new ArchievementInfo(){scriptName = "WinMultiplayerModeAchievement3", type = 13},
        new ArchievementInfo(){scriptName = "WinCountdownAchievement1", type = 14},
        new ArchievementInfo(){scriptName = "WinSurvivalAchievement1", type = 15},
        new ArchievementInfo(){scriptName = "OnlinePlayAllinAchievement1", type = 16}
    };
    public bool hasUnClaimedAchievement()
    {
        foreach (ArchievementInfo archievementInfo in archievements)
        {
            // Daily rewards already claimed today are skipped; a non-daily one stays claimable
            // whenever its counter is at the maximum.
            if (archievementInfo.script.rewardOnceADay && archievementInfo.script.isPickedRewardToday()) continue;
            // Returns at the first match, so it answers only whether any entry is claimable, not
            // which.
            if (archievementInfo.script.pref.getValue() >= archievementInfo.script.maximumValue)
            {
                return true;
            }
        }
        return false;
    }
    public bool addKillEnemyArchievement(int add)
    {
        return addAchievementCount(add, 0);
    }
    public bool addHeadshotArchievement(int add)
    {
        return addAchievementCount(add, 1);
    }
    public bool addHighScoreArchievement(int add)
    {
        return addAchievementCount(add, 2);
    }
    public bool addUseItemArchievement(int add)
    {
        return addAchievementCount(add, 3);
    }
    public bool addPlayTwoPlayerModeArchievement(int add)
    {
        return addAchievementCount(add, 4);
    }
    public bool addWeaponKillEnemyAchievement(int add)
    {
        return addAchievementCount(add, 5);
    }
    public int AchievementWeaponKillEnemy()
    {
        // Only the first type-5 entry is read, cast to UseWeaponKillEnemyArchievement for its
        // weaponID preference.
        return (archievements.Where(achievement => achievement.type == 5).FirstOrDefault().script as UseWeaponKillEnemyArchievement).weaponID.getValue();
    }
    public bool addBuyCoinsAchievement(int add)
    {
        bool OpenAchievement = addAchievementCount(add, 6);
        // The button is refreshed after the count changes so it shows the new state.
        AchievementButtonController.UpdateButton();
        return OpenAchievement;
    }
    public void setOnlineTopAchievement(int rank)
    {
        OnlineTopAchievement TopAchievement = archievements.Where(ach =>
        {
            // The name test runs first, so the cast is applied only to entries whose names contain
            // OnlineTopAchievement; reading script loads each checked asset.
            return ach.scriptName.Contains("OnlineTopAchievement") && ((OnlineTopAchievement)ach.script).rank == rank;
        }).FirstOrDefault()?.script as OnlineTopAchievement;
        // An unmatched rank changes nothing; the matched entry gains 1 and the button is
        // refreshed.
        if (TopAchievement != null)
        {
            TopAchievement.addCount(1);
            AchievementButtonController.UpdateButton();
        }
    }

    public bool addPlayMultiplayerModeAchievement(int add)
    {
        return addAchievementCount(add, 12);
    }

    public bool addWinMultiplayerModeAchievement(int add)
    {
        return addAchievementCount(add, 13);
    }

    public bool addWinCountdownAchievement(int add)
    {
        return addAchievementCount(add, 14);
    }

    public bool addWinSurvivalAchievement(int add)
    {
        return addAchievementCount(add, 15);
    }

    public bool addOnlinePlayAllinAchievement(int add)
    {
        return addAchievementCount(add, 16);
    }

    private bool addAchievementCount(int add, int type)
    {
        // A type with no entries gives an empty array, and the method returns false.
        ArchievementInfo[] achievements = archievements.Where(achievement => achievement.type == type).ToArray();
        bool OpenAchievement = false;
        foreach (ArchievementInfo achievement in achievements)
        {
            // The old value is read before adding, so only the call that crosses the maximum
            // reports true.
            float prevValue = achievement.script.pref.getValue();
            achievement.script.addCount(add);
            // For example, with maximumValue 50, a counter at 48 plus 5 becomes 53: prevValue 48 <
            // 50 and 53 >= 50, so the result is true. A later call starting from 53 gives false.
            // Entries already claimed today never report.
            if (!achievement.script.isPickedRewardToday() && achievement.script.pref.getValue() >= achievement.script.maximumValue && prevValue < achievement.script.maximumValue)
            {
                OpenAchievement = true;
            }
        }
        // True if at least one tier crossed on this call; callers don't learn which one.
        return OpenAchievement;
    }
}
