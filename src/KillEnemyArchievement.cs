/*
 * An achievement asset whose description puts maximumValue, the required count, into the localized
 * AchievementKillEnemy text; reset does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "KillEnemyArchievement", menuName = "StickmanArcher/Achievement_KillEnemyArchievement", order = 1)]
public class KillEnemyArchievement : ArchievementInterface
{
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementKillEnemy"), maximumValue);
    }

    public override void resetArchievement()
    {

    }
}
