/*
 * Fills the result panel shown when a level is lost. Init pulls the run's statistics from
 * LevelPlayingSceneController's static level and score, and pays out coins worth twice the score.
 * The buttons then leave the scene, to the menu or to a replay.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPlayingGameOverController : MonoBehaviour
{
    public Text ScoreText;
    public Text HeadshotText;
    public Text KillText;
    public Text KillStreakText;
    public Text HitRateText;
    public Text CoinText;

    public Transform CoinTransform;

    AudioSource audioSource;

    void Start()
    {
        // The source is created at Start with full volume; nothing in this class plays on it.
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.volume = 1f;
    }

    public void Init(Param param)
    {

        StageList.Level level = LevelPlayingSceneController.Level;
        int BestScore = level.Score.value;
        int Score = LevelPlayingSceneController.i.Score.Score;
        int Kill = LevelPlayingSceneController.i.Score.KilledStickman;
        int KillStreak = LevelPlayingSceneController.i.Score.MaxKillStreak;
        int Headshot = LevelPlayingSceneController.i.Score.HeadShot;
        int HitRate = LevelPlayingSceneController.i.Score.GetHitRate();

        // Coins are twice the score, so a score of 150 pays 300.
        int Gold = Score * 2;

        KillText.text = Kill.ToString();
        KillStreakText.text = KillStreak.ToString();
        HeadshotText.text = Headshot.ToString();
        HitRateText.text = HitRate + "%";
        ScoreText.text = Score.ToString();

        // A score of zero or below pays nothing, so the coin row is hidden rather than showing 0.
        if (Gold > 0)
        {
            CoinText.text = Gold.ToString();
            GamePref.addCoin(Gold);
            // Refreshes every coin display so the new balance shows right after addCoin.
            CoinViewController.UpdateUIAll(0f, 0.6f);
        }
        else
        {
            CoinTransform.gameObject.SetActive(false);
        }
    }


    public void HomeButton()
    {
        // Any interstitial is offered before the scene change, as on the win panel.
        GlobalFunction.TimelyShowInterstitialAds();
        GameSceneManager.startMenu();
    }


    public void RetryButton()
    {
        GlobalFunction.TimelyShowInterstitialAds();
        GameSceneManager.LevelPlaying();
    }

    public void NextLevelButton()
    {
        // GetLevel(1) is the level after this one; it clamps, so on the last stage it is this one
        // and play returns to the menu.
        StageList.Level nxLevel = LevelPlayingSceneController.Level.GetLevel(1);
        if (nxLevel != LevelPlayingSceneController.Level)
        {
            LevelPlayingSceneController.Level = nxLevel;
            GameSceneManager.LevelPlaying();
        }
        else
        {
            GameSceneManager.startMenu();
        }
    }


    public void ShareButton()
    {
        ShareFunction.ShareImage();
    }

    /// <summary>
    /// Has no fields; Init reads all it needs from LevelPlayingSceneController.
    /// </summary>
    public class Param
    {

    }
}
