/*
 * An achievement asset whose description puts maximumValue, the required count, into the localized
 * AchievementOnlineWinCountdown text; reset does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "WinCountdownAchievement", menuName = "StickmanArcher/Achievement_WinCountdownAchievement", order = 1)]
public class WinCountdownAchievement : ArchievementInterface
{
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlineWinCountdown"), maximumValue);
    }

    public override void resetArchievement()
    {

    }
}
