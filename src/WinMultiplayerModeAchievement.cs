/*
 * An achievement asset whose description inserts maximumValue, the count required, into the
 * localized AchievementOnlineWinMultiplayer text; resetting leaves everything unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "WinMultiplayerModeAchievement", menuName = "StickmanArcher/Achievement_WinMultiplayerModeAchievement", order = 1)]
public class WinMultiplayerModeAchievement : ArchievementInterface
{

    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlineWinMultiplayer"), maximumValue);
    }

    public override void resetArchievement()
    {

    }
}
