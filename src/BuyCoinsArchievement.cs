/*
 * An achievement asset whose description is the localized AchievementBuyCoins text, with no number
 * filled in; resetting it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "BuyCoinsAchievement", menuName = "StickmanArcher/Achievement_BuyCoinsAchievement", order = 1)]
public class BuyCoinsArchievement : ArchievementInterface {

    public override string description()
    {
        return GameLanguage.getText("AchievementBuyCoins");
    }

    public override void resetArchievement()
    {
        
    }
}
