/*
 * An achievement asset whose description fills the localized AchievementOnlinePlayMultiplayer text
 * with maximumValue, the count required; resetting does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


[CreateAssetMenu(fileName = "PlayMultiplayerModeAchievement", menuName = "StickmanArcher/Achievement_PlayMultiplayerModeAchievement", order = 1)]
public class PlayMultiplayerModeAchievement : ArchievementInterface
{
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlinePlayMultiplayer"), maximumValue);
    }

    public override void resetArchievement()
    {

    }
}
