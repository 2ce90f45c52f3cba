/*
 * An achievement asset whose description inserts maximumValue, the target count, into the
 * localized AchievementOnlinePlayAllin text; resetting leaves everything unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


[CreateAssetMenu(fileName = "OnlinePlayAllinAchievement", menuName = "StickmanArcher/Achievement_OnlinePlayAllinAchievement", order = 1)]
public class OnlinePlayAllinAchievement : ArchievementInterface
{
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlinePlayAllin"), maximumValue);
    }

    public override void resetArchievement()
    {

    }
}
