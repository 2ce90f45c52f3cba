/*
 * Shows kills against the level's bot count, as "3/10" for 3 of 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPlayingLifetimeViewController : MonoBehaviour
{

    public Text text;
    void Start()
    {
        UpdateView();
    }
    public void UpdateView()
    {
        text.text = LevelPlayingSceneController.i.Score.KilledStickman + "/" + LevelPlayingSceneController.Level.NumberOfBot;
    }
}
