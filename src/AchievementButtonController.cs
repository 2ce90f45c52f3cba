/*
 * Toggles a HighLight child on achievement buttons to flag unclaimed achievements, and opens the
 * achievement popup when pressed. Each button refreshes itself when enabled, and UpdateButton
 * refreshes all active buttons at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementButtonController : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    public void showAchievement()
    {
        ArchievementController.showAchievementPopup();
    }

    void OnEnable()
    {
        UpdateContent();
    }
	
	public void UpdateContent () {
        if (ArchievementList.instance.hasUnClaimedAchievement())
        {
            transform.Find("HighLight").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("HighLight").gameObject.SetActive(false);
        }
    }

    public static void UpdateButton()
    {
        // FindObjectsOfType returns only active objects, so disabled buttons catch up in their own
        // OnEnable instead.
        AchievementButtonController[] achievementButtons = FindObjectsOfType<AchievementButtonController>();
        foreach (AchievementButtonController achievementButton in achievementButtons)
        {
            achievementButton.UpdateContent();
        }
    }
}
