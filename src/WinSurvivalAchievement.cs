/*
 * An achievement asset whose description fills the localized AchievementOnlineWinSurvival text
 * with maximumValue, the target count; reset does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


[CreateAssetMenu(fileName = "WinSurvivalAchievement", menuName = "StickmanArcher/Achievement_WinSurvivalAchievement", order = 1)]
public class WinSurvivalAchievement : ArchievementInterface
{
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlineWinSurvival"), maximumValue);
    }

    public override void resetArchievement()
    {

    }
}
