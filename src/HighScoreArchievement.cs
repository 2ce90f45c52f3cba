using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "HighScoreArchievement", menuName = "StickmanArcher/Achievement_HighScoreArchievement", order = 1)]
public class HighScoreArchievement : ArchievementInterface
{

    public override string description()
    {
        // The text's first placeholder gets maximumValue, the number of new best scores this goal
        // asks for.
        return string.Format(GameLanguage.getText("AchievementHighScore"), maximumValue);
    }

    public override void resetArchievement()
    {

    }
}
