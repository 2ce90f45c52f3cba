/*
 * An achievement asset whose description fills the localized AchievementUseItem text with
 * maximumValue, the count needed; reset does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "UseItemArchievement", menuName = "StickmanArcher/Achievement_UseItemArchievement", order = 1)]
public class UseItemArchievement : ArchievementInterface {

	public override string description()
	{
        return string.Format(GameLanguage.getText("AchievementUseItem"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
