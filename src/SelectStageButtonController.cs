/*
 * Fills one level-select button from StageList.levels[LevelID]. It sets the 1-based level number
 * on every label and the earned medal sprite on every medal image, hiding the images when there is
 * no medal. A stored score of -2 marks the level as locked: the lock visual shows and clicks are
 * ignored. Otherwise a click stores the level and loads the playing scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class SelectStageButtonController : MonoBehaviour
{
    public Text[] LevelNameTexts;
    public Image[] MedalImages;
    public Transform ActiveTransform;
    public Transform LockTransform;
    public int LevelID;

    // Use this for initialization
    void Start()
    {
        var level = StageList.levels[LevelID];

        foreach (var levelNameText in LevelNameTexts)
        {
            // Index is zero-based, so index 0 is shown as "1".
            levelNameText.text = level.Index + 1 + "";
        }
        // The score is read again on click as well, so a level that unlocks while this button
        // exists becomes playable.
        var score = level.Score.value;
        var level_medal = level.getMedal(score);
        if (level_medal != GameMedal.LevelMedal.None)
        {
            //medal
            var medalImage = GameMedal.GetMedalImage(level_medal);
            foreach (var medalIm in MedalImages)
            {
                medalIm.sprite = medalImage;
            }
        }
        else
        {
            foreach (var medalIm in MedalImages)
            {
                medalIm.gameObject.SetActive(false);
            }
        }

        if (score == -2)
        {
            ActiveTransform.gameObject.SetActive(false);
            LockTransform.gameObject.SetActive(true);
        }
        else
        {
            ActiveTransform.gameObject.SetActive(true);
            LockTransform.gameObject.SetActive(false);
        }
    }

    public void ButtonClicked()
    {
        var level = StageList.levels[LevelID];
        var score = level.Score.value;
        if (score != -2)
        {
            LevelPlayingSceneController.Level = level;
            GameSceneManager.LevelPlaying();
        }
    }
}
