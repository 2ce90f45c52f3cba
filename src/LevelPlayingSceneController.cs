/*
 * Runs one level's play session: it picks the level, links the player and bot generators to the
 * score, and decides win, revive and game over. Each bot death reaches addScore through
 * BotGenerator.OnAStickmanDie; addScore updates score, streaks and the spawners' Difficulity, and
 * triggers a win once kills reach the level's NumberOfBot. Outside the guide, the first player
 * death offers a revive and a later one ends the game. The playing flag gates scoring and makes
 * gameWin and gameOver run at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelPlayingSceneController : MonoBehaviour
{
    /// <summary>
    /// Static, so a level set before this scene loads is still there; Awake falls back to
    /// StageList.levels[0] when it is unset.
    /// </summary>
    public static StageList.Level Level = null;

    public LevelPlayingScoreManager Score;

    private ScoreBarInterface scoreBar;
    public Text LevelName;
    public LevelPlayingLifetimeViewController LifeTimeUI;
    public LevelPlayingScenePlayerGenerator PlayerGenerator;
    public LevelPlayingSceneBotGenerator BotGenerator;

    public SaveMeMenuController saveMeMenu;//复活界面
    public LevelPlayingGameOverController GameOverUI;
    public LevelPlayingGameWinController GameWinUI;

    [NonSerialized]
    public bool playing;
    public System.Action onScoreChange = delegate { };
    /// <summary>
    /// Revives used; onPlayerDie allows only the first.
    /// </summary>
    int SaveMeCount = 0;
    [NonSerialized]
    public int collectedCoin = 0;

    /// <summary>
    /// Latest instance, set in Awake.
    /// </summary>
    public static LevelPlayingSceneController i;
    public ItemPanelController ItemPanel;

    private void Awake()
    {
        i = this;

        if (Level == null)
            Level = StageList.levels[0];

        Time.timeScale = 1;
        BackgroundAudioController.i.EnableSound(false);

        // Index is zero-based but shown one-based.
        LevelName.text = "关卡 " + (Level.Index + 1);

        PlayerGenerator.onPlayerDie += (stickman) =>
        {
            onPlayerDie();
        };

        // Each new player's shots, and its arrows that stick in a stickman, are counted for the
        // hit rate.
        PlayerGenerator.onPlayerChange += (stickman) =>
        {
            stickman.archer.OnArrowShoot.AddListener(() => ++Score.ShotArrow);
            stickman.archer.onArrowHit.AddListener((damage, arrow, coll) =>
            {
                if (coll.collider.GetComponentInParent<StickmanArcherCharacter>() != null)
                    ++Score.HitArrow;
            });
        };

        // The bot generator stops spawning after the same number of stickmen that addScore needs
        // killed for a win.
        BotGenerator.MaximumStickman = Level.NumberOfBot;

        BotGenerator.OnAStickmanDie.AddListener(archer => addScore(archer.stickman));

        // Registered in Awake so it is in place before the bot generator's Start calls
        // OnInitializedStickman; the side and center spawners only exist after that call, which is
        // why the setup waits for it.
        if (Level.StickmanScoreRange != null)
            BotGenerator.OnInitializedStickman += () =>
            {
                BotGenerator.isTwoStickman = Level.isTwoStickman;

                BotGenerator.mainAutomatic.isMove = Level.isMove;
                BotGenerator.AutomaticStickmanSide.isMove = Level.isMove;
                BotGenerator.AutomaticStickmanCenter.isMove = Level.isMove;

                BotGenerator.mainAutomatic.StickmanScoreRange = Level.StickmanScoreRange;
                BotGenerator.AutomaticStickmanSide.StickmanScoreRange = Level.StickmanScoreRange;
                BotGenerator.AutomaticStickmanCenter.StickmanScoreRange = Level.StickmanScoreRange;
            };
    }

    // Use this for initialization
    void Start()
    {
        GlobalFunction.PushEvent("Start Level " + (Level.Index + 1));
        GlobalFunction.PushEvent("Start Level " + WeaponPref.getCurrentActiveWeapon().resourceName);

        scoreBar = FindObjectOfType<ScoreBarController>();
        scoreBar.initValue(Score.Score);

        playing = true;
        // The bots' shots wait for this flag in every scene.
        PlayingSceneController.playing = true;
        StartCoroutine(UniGOFunc.delayCoroutine(() =>
        {
            BackgroundAudioController.i.PlayTing();
        }, BackgroundAudioController.i.TingSoundDelay));
    }

    public void addScore(StickmanArcherCharacter archer)
    {
        // Kills made after a win, a loss or during a pending revive aren't counted.
        if (!playing) return;

        ++Score.KilledStickman;
        Score.MaxKillStreak = Mathf.Max(Score.MaxKillStreak, ++Score.CurrentKillStreak);
        // Headshot kills give 2 points and others give 1, so headshot, body, headshot adds up to
        // 5.
        Score.Score += (archer.lastHitHeadshot) ? 2 : 1; //暴击时加2分
        scoreBar.addScore((archer.lastHitHeadshot) ? 2 : 1, new Vector2(0f, 0f));


        if (archer.lastHitHeadshot)
            ++Score.HeadShot;

        onScoreChange();

        // Each spawner's Difficulity follows the kill count.
        BotGenerator.mainAutomatic.Difficulity = Score.KilledStickman;
        BotGenerator.AutomaticStickmanCenter.Difficulity = Score.KilledStickman;
        BotGenerator.AutomaticStickmanSide.Difficulity = Score.KilledStickman;

        LifeTimeUI.UpdateView();

        // With NumberOfBot at 20, the 20th kill triggers the win 1.5 seconds later.
        if (Score.KilledStickman >= Level.NumberOfBot)
        {
            gameWin(1.5f);
        }
    }

    public void onPlayerDie()
    {
        Debug.Log("onPlayerDie");
        Score.CurrentKillStreak = 0;
        // During the guide the player is recreated after 2.5 scaled seconds, and no revive is
        // spent.
        if (GamePlayGuideController.inGuide)
        {
            Debug.Log("inGuide");
            StartCoroutine(delayCoroutine(() =>
            {
                PlayerGenerator.generatePlayer();
            }, 2.5f));

            return;
        }
        Debug.Log("not  inGuide");
        if (SaveMeCount == 0)
        {

            playing = false;

            // Realtime delay; playing is restored before the new player appears, so kills count
            // again.
            if (GamePref.isDiamondRevive.value)
            {
               Debug.Log("不显示广告弹窗");
               StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
               {
                   playing = true;
                   PlayerGenerator.generatePlayer();
               }, 2f));

            }
            else
            {
               Debug.Log("显示广告弹窗");
               StartCoroutine(showSaveMeMenu(1.5f));
            }



            // Incremented on either revive path, so the next death goes to gameOver.
            SaveMeCount++;
        }
        else
        {
            Debug.Log("已经复活过一次" );
            gameOver(1.5f);
        }
    }

    IEnumerator delayCoroutine(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);

        action();
    }

    // 一定时间后倒计时广告，点击关闭按钮则游戏结束
    IEnumerator showSaveMeMenu(float time)
    {
        Debug.Log("显示广告弹窗");
        // 显示广告的倒计时开关
        yield return new WaitForSeconds(time);
        startSaveMeMenu = true;
        saveMeMenu.gameObject.SetActive(true);
        saveMeMenu.startUI();

        saveMeMenu.onBuyComplete = new UnityEvent();
        saveMeMenu.onClose = new UnityEvent();

        // A purchase clears startSaveMeMenu so a later onClose won't end the game, then asks
        // MyAdManager for a reward ad, passing the player generator's type name and
        // generatePlayer.
        saveMeMenu.onBuyComplete.AddListener(() =>
        {
            startSaveMeMenu = false;
            playing = true;
            // 看视频，复活继续游戏
            MyAdManager.showReward(
                typeof(LevelPlayingScenePlayerGenerator).Name, "generatePlayer", MyAdManager.rewardId,"");
        });

        saveMeMenu.onClose.AddListener(() =>
        {
            // playing is set back first because gameOver returns at once while playing is false,
            // and onPlayerDie left it false.
            if (startSaveMeMenu)
            {
                playing = true;
                gameOver();
            }
        });
    }

    private bool startSaveMeMenu;

    /// <summary>
    /// Calls TimelyShowInterstitialAds before loading the start menu.
    /// </summary>
    public void toStartMenu()
    {
        GlobalFunction.TimelyShowInterstitialAds();

        GameSceneManager.startMenu();
    }

    public void resetGame()
    {
        Debug.Log("resetGame");

        GlobalFunction.TimelyShowInterstitialAds();

        GameSceneManager.resetCurrentScene();
    }

    /// <summary>
    /// The playing guard lets this run only once; the delay uses real time because the callback
    /// freezes play with timeScale 0.
    /// </summary>
    private void gameWin(float Delay = 0f)
    {
        if (!playing) return;
        playing = false;
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            GlobalFunction.TimelyShowInterstitialAds();
            Time.timeScale = 0;
            GameWinUI.Init(new LevelPlayingGameWinController.Param());
            GameWinUI.gameObject.SetActive(true);
        }, Delay));
    }

    /// <summary>
    /// Same pattern as gameWin, but shows the game-over screen.
    /// </summary>
    private void gameOver(float delay = 0)
    {
        if (!playing) return;
        playing = false;
        StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
        {
            GlobalFunction.TimelyShowInterstitialAds();
            Time.timeScale = 0;
            GameOverUI.Init(new LevelPlayingGameOverController.Param());
            GameOverUI.gameObject.SetActive(true);
        }, delay));
    }


    #region test revive

    public void shareButton()
    {
        GlobalFunction.onePlayerShareScore();
    }
    #endregion

}
