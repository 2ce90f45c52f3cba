/*
 * Fills in the game-over panel. setValue grants the daily first-play bonus if it is due, credits
 * twice the score in coins, shows the score, best and coin totals, and plays the win effects.
 * DuplicateCoin runs a rewarded ad that, on success, credits the same coins a second time and then
 * collapses the doubling row. rewardedCoin links the two: it holds the pending amount until it is
 * doubled, then drops to zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenuController : MonoBehaviour
{
    private AudioSource audioSource;
    public RectTransform TitleTransform, ParamTranform, X2Tranform, ButtonsTransform;
    private int rewardedCoin = 0;
    private float FirstPlayCoin = 0;

    void Awake()
    {
        // setValue activates the object before it plays the clip, and that activation runs this
        // Awake first if the panel started inactive.
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.volume = 1;
    }

    // Start is called before the first frame update
    void Start()
    {
        SalePopupShowDelay saleShowDelay = gameObject.AddComponent<SalePopupShowDelay>();
        saleShowDelay.delay = 0;
    }

    public void setValue(int score, int best)
    {
        FirstPlayCoin = 0;
        if (!FirstPlayPref.isTodayRewarded())
        {
            FirstPlayButtonController.Reward();
            FirstPlayCoin = FirstPlayButtonController.rewardCoin;
        }
        // Example: a score of 15 credits 30 coins now, and the coin label shows 30 plus any
        // first-play bonus.
        rewardedCoin = score * 2;
        GamePref.addCoin(rewardedCoin);
        this.gameObject.SetActive(true);
        Text scoreText = transform.Find("Param/Score/Value").GetComponent<Text>();
        Text bestText = transform.Find("Param/Best/Value").GetComponent<Text>();
        Text coinText = transform.Find("Param/Coin").GetComponentInChildren<Text>();
        scoreText.text = score.ToString();
        // The label shows the higher of the two values, so a new record appears without the caller
        // updating best first.
        bestText.text = Mathf.Max(score, best).ToString();
        coinText.text = (rewardedCoin + FirstPlayCoin).ToString();

        Transform firework = transform.Find("Firework");
        // A tie plays the win sound, but only a strictly higher score shows the firework.
        if (score >= best)
        {
            audioSource.PlayOneShot(Resources.Load<AudioClip>("win"));
        }
        else
        {
        }
        if (score > best)
        {
            firework.gameObject.SetActive(true);
        }
    }

    public void DuplicateCoin()
    {
        GlobalFunction.itemVideoRewardAds(() =>
        {
        }, (success) =>
        {
            if (success)
            {
                if (rewardedCoin > 0)
                {
                    GamePref.addCoin(rewardedCoin);
                    // The second share is added only after a successful ad; a failed or skipped
                    // ad leaves the reward unchanged.
                    CoinViewController.UpdateUIAll(0f, 0.6f);
                    Text coinText = transform.Find("Param/Coin").GetComponentInChildren<Text>();
                    coinText.text = (rewardedCoin * 2 + FirstPlayCoin).ToString();
                    rewardedCoin = 0;
                }
                UpdateDuplicateCoinUI();
            }
        }
        );
    }

    void UpdateDuplicateCoinUI()
    {
        if (rewardedCoin > 0)
        {

        }
        else
        {
            X2Tranform.gameObject.SetActive(false);
            // These fixed positions re-centre the title, stats and buttons once the doubling row
            // is hidden.
            TitleTransform.anchoredPosition = new Vector2(0f, 89.32813f);
            ParamTranform.anchoredPosition = new Vector2(0f, 9.1f);
            ButtonsTransform.anchoredPosition = new Vector2(0f, -222.2f);
        }
    }

    public static Vector2 hehe = new Vector2(0f, 0f);
    public void ShareButton()
    {
        ShareFunction.ShareImage();
    }

    private static System.Action abc;
}
