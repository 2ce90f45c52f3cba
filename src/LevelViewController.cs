/*
 * Shows the player's experience level as a label and a fill bar, refreshing whenever the view is
 * enabled or when UpdateUIAll updates every instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelViewController : MonoBehaviour
{
    public Text LevelName;
    public Image ImageTop;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        UserLevelList.Level Level = UserLevelList.GetLevel();
        LevelName.text = ("等级 " + (Level.Index + 1)).ToUpper();
        // The fill is progress within the current level: 2500 EXP gives 500/1000 = 0.5. The last
        // level has ToNextEXP 0 and shows a full bar.
        ImageTop.fillAmount = Level.ToNextEXP == 0 ? 1 : Mathf.Clamp01((float)Level.GetLevelEXP() / Level.ToNextEXP);
    }

    public static void UpdateUIAll()
    {
        LevelViewController[] allLevelView = FindObjectsOfType<LevelViewController>();
        foreach (LevelViewController levelView in allLevelView)
        {
            levelView.UpdateUI();
        }
    }
}
