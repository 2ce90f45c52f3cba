/*
 * An achievement asset whose description fills the localized AchievementHeadShot text with
 * maximumValue, the count required; resetting changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "HeadshotArchievement", menuName = "StickmanArcher/Achievement_HeadshotArchievement", order = 1)]
public class HeadshotArchievement : ArchievementInterface {

	public override string description()
	{
        return string.Format(GameLanguage.getText("AchievementHeadShot"), maximumValue);
    }

    public override void resetArchievement()
    {
        
    }
}
