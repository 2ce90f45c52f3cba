/*
 * An achievement asset whose description fills the localized AchievementOnlineTopRank text with
 * rank + 1, so rank 0 reads as 1; reset does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


[CreateAssetMenu(fileName = "OnlineTopAchievement", menuName = "StickmanArcher/Achievement_OnlineTopAchievement", order = 1)]
public class OnlineTopAchievement : ArchievementInterface
{
    public int rank;

    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementOnlineTopRank"), rank + 1);
    }

    public override void resetArchievement()
    {

    }
}
