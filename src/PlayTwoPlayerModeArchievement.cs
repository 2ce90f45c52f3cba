/*
 * An achievement asset whose description places maximumValue, the target count, in the localized
 * AchievementPlayTwoPlayerMode text; reset changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "PlayTwoPlayerModeArchievement", menuName = "StickmanArcher/Achievement_PlayTwoPlayerModeArchievement", order = 1)]
public class PlayTwoPlayerModeArchievement : ArchievementInterface {

	public override string description()
	{
        return string.Format(GameLanguage.getText("AchievementPlayTwoPlayerMode"), maximumValue);
	}

    public override void resetArchievement()
    {
        
    }
}
