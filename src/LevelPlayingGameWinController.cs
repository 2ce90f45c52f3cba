/*
 * Fills the win panel and animates the experience bar. LevelPlayingGameWinController.Init rates
 * the score with a medal and keeps the best score. It pays experience for any medal better than
 * the one the old best earned, plus coins with a first-clear bonus, and unlocks the next level.
 * When experience is paid, Init reads the player level before and after adding it and hands both
 * bar fractions to GameWinLevelUpController.Animate. That method tweens the bar and, if the level
 * changed, shows the level-up animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameWinLevelUpController : MonoBehaviour
{
    public Text LevelName;
    public Text LevelUpName;
    public Animator LevelUpAnimation;
    public Image TopImage;
    public RectTransform Seperate;
    public float AnimateSpeed = 0.5f;

    void Start()
    {

    }
    /// <summary>
    /// Amount is a 0..1 fill fraction; the separator is anchored at the same fraction with zero
    /// offset, so it rides on the fill's edge.
    /// </summary>
    void SetAmount(float amount)
    {
        TopImage.fillAmount = amount;
        Seperate.anchorMin = new Vector2(amount, Seperate.anchorMin.y);
        Seperate.anchorMax = new Vector2(amount, Seperate.anchorMax.y);
        Seperate.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// From and To are bar fractions and the levels are display numbers. The return value is the
    /// total tween time; for example, From 0.2 to 0.7 at speed 0.5 takes 1 second.
    /// </summary>
    public float Animate(float From, float To, int FromLevel, int ToLevel)
    {
        if (FromLevel == ToLevel)
        {
            float distance = To - From;
            float duration = distance / AnimateSpeed;
            LevelName.text = "等级 " + FromLevel;
            TweenAction action = TweenAction.addTweenAction(gameObject, (float value) =>
            {
                SetAmount(Mathf.Lerp(From, To, value));
            }, new Vector2(0f, 1f), duration);

            action.ignoreTimeScale(true);

            // Runs the tween at its start value 0 right away, so the bar begins at From.
            action.action(0f);

            return duration;
        }
        else
        {
            // On a level change the bar fills to the end, then restarts from empty. From 0.8 to
            // 0.3 at speed 0.5 takes 0.4 s plus 0.6 s, 1.0 s in all.
            float distance1 = 1f - From;
            float duration1 = distance1 / AnimateSpeed;

            float distance2 = To - 0f;
            float duration2 = distance2 / AnimateSpeed;

            LevelName.text = "等级 " + FromLevel;

            TweenAction animateAction1 = TweenAction.addTweenAction(gameObject, (float value) =>
            {
                SetAmount(Mathf.Lerp(From, 1f, value));
            }, new Vector2(0f, 1f), duration1);
            animateAction1.ignoreTimeScale(true);
            animateAction1.action(0f);
            // The second tween is only created when the first finishes, so the label switches to
            // the new level exactly when the bar wraps.
            animateAction1.onFinish += delegate
            {
                LevelName.text = "等级 " + ToLevel;
                LevelUpName.text = LevelName.text;
                LevelUpAnimation.gameObject.SetActive(true);
                TweenAction animateAction2 = TweenAction.addTweenAction(gameObject, (float value) =>
                {
                    SetAmount(Mathf.Lerp(0f, To, value));
                }, new Vector2(0f, 1f), duration2);
                animateAction2.ignoreTimeScale(true);
                animateAction2.action(0f);
            };

            return duration1 + duration2;
        }


    }
}


/// <summary>
/// Init has to be called to fill the panel; Start only sets up the audio and plays the "win" clip
/// from Resources.
/// </summary>
public class LevelPlayingGameWinController : MonoBehaviour
{
    public Image MedalImage;
    public Text MedalName;
    public Text ScoreText;
    public Text BestScoreText;
    public Text HeadshotText;
    public Text KillText;
    public Text KillStreakText;
    public Text HitRateText;
    public Text CoinText;
    public Text EXPText;

    public RectTransform ParamTransform;
    public RectTransform BottomButtonTransform;
    public RectTransform CoinTransform;
    public RectTransform EXPTransform;

    /// <summary>
    /// Hidden, with the EXP row, when the run earns no experience.
    /// </summary>
    public GameWinLevelUpController LevelUp;

    AudioSource audioSource;

    void Start()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.volume = 1f;

        audioSource.PlayOneShot(Resources.Load<AudioClip>("win"));
    }

    public void Init(Param param)
    {
        StageList.Level level = LevelPlayingSceneController.Level;
        // Holds the best score from before this run; it still rates the old medal after the stored
        // value may be raised below.
        int BestScore = level.Score.value;
        int Score = LevelPlayingSceneController.i.Score.Score;

        GameMedal.LevelMedal newLevelMedal = level.getMedal(Score);

        int Kill = LevelPlayingSceneController.i.Score.KilledStickman;
        int KillStreak = LevelPlayingSceneController.i.Score.MaxKillStreak;
        int Headshot = LevelPlayingSceneController.i.Score.HeadShot;
        int HitRate = LevelPlayingSceneController.i.Score.GetHitRate();

        int Gold = Score * 2;
        int difBonus = 0;

        string colorStr = GameMedal.GetMedalColor(newLevelMedal);
        MedalName.text = "<color=#" + colorStr + ">" + GameMedal.GetMedalName(newLevelMedal) + "</color>";
        MedalImage.sprite = GameMedal.GetMedalImage(newLevelMedal);
        KillText.text = Kill.ToString();
        KillStreakText.text = KillStreak.ToString();
        // The percentage is headshots per kill: 3 headshots in 4 kills shows "3 (75%)".
        HeadshotText.text = Headshot.ToString() + " (" + Mathf.RoundToInt(((float)Headshot / Kill)*100) + "%)";
        HitRateText.text = HitRate + "%";


        // The stored best only changes when beaten, so the best-score text shows whichever is
        // higher.
        if (Score > BestScore)
        {
            level.Score.value = Score;
        }
        ScoreText.text = Score.ToString();
        BestScoreText.text = level.Score.value.ToString();


        // Medal for the previous best; None (a best below the silver score, as when the level was
        // never won) adds a 200-coin first-clear bonus.
        GameMedal.LevelMedal bestLevelMedal = level.getMedal(BestScore);

        if (bestLevelMedal == GameMedal.LevelMedal.None)
        {
            difBonus = 200;
        }


        // Only the improvement pays, and never a negative amount. If the new medal is worth 50 and
        // the old one 20, 30 is added; repeating a medal pays 0.
        int rewardEXP = Mathf.Max(GameMedal.GetRewardEXP(newLevelMedal) - GameMedal.GetRewardEXP(bestLevelMedal), 0);

        if (rewardEXP > 0)
        {
            EXPText.text = "+" + rewardEXP + " EXP";
            // GetLevel works from the stored EXP, so the level and fraction before the reward must
            // be read before EXP.value is raised, and the new ones after.
            UserLevelList.Level lastLevel = UserLevelList.GetLevel();
            int levelEXP1 = lastLevel.GetLevelEXP();
            float amount1 = (float)levelEXP1 / lastLevel.ToNextEXP;

            UserLevelList.EXP.value = UserLevelList.EXP.value + rewardEXP;

            UserLevelList.Level nextLevel = UserLevelList.GetLevel();

            int levelEXP2 = nextLevel.GetLevelEXP();
            float amount2 = (float)levelEXP2 / nextLevel.ToNextEXP;

            // Indexes count from 0, so the labels show them plus one.
            LevelUp.Animate(amount1, amount2, lastLevel.Index + 1, nextLevel.Index + 1);
        }
        else
        {
            EXPTransform.gameObject.SetActive(false);
            LevelUp.gameObject.SetActive(false);
            // With the EXP row and bar hidden, the parameter block, coin row and buttons are moved
            // up to close the gap.
            ParamTransform.anchoredPosition = new Vector2(0f, -9.5f);
            CoinTransform.anchoredPosition = new Vector2(0f, -130.43f);
            BottomButtonTransform.anchoredPosition = new Vector2(0f, -262.27f);
        }



        if (Gold > 0)
        {
            // The first-clear bonus is only paid with a positive score: a score of 150 on a first
            // clear pays 300 + 200 = 500.
            CoinText.text = (Gold + difBonus).ToString();
            GamePref.addCoin(Gold + difBonus);
            CoinViewController.UpdateUIAll(0f, 0.6f);
        }
        else
        {
            CoinTransform.gameObject.SetActive(false);
        }

        StageList.Level nexLevel = LevelPlayingSceneController.Level.GetLevel(1);

        if (nexLevel != null)
        {
            // A next level whose score is -2 is set to -1 and recorded as LastPlayLevel; any other
            // value is left alone.
            if (nexLevel.Score.value == -2)
            {
                nexLevel.Score.value = -1;
                StageList.LastPlayLevel.value = nexLevel.Index;
            }
        }
        // For level Index 2 and score 150 this sends "Win Level 3_150_" followed by the medal's
        // enum name.
        GlobalFunction.PushEvent("Win Level " + (level.Index + 1) + "_" + Score + "_" + newLevelMedal.ToString());
    }


    public void HomeButton()
    {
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

    public class Param
    {

    }
}
