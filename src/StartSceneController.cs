/*
 * Controls the main menu. Awake sets up banners and sound. Start caps the frame rate at 60, shows
 * ads unless they were removed, and fills in the best-score label. It also opens the coin shop on
 * a tab when another scene has requested one through the static flags. The button handlers forward
 * to GameSceneManager or GlobalFunction, while getCoin grants a random gift and restarts an
 * Android timer.
 */
using System;
using UnityEngine;

using UnityEngine.UI;
public class StartSceneController : MonoBehaviour {

    public static bool showShopWeapon = false;
    public static bool showShopArmor = false;
    public static float lastNotificationTime = -60;

    ShopCoinController shopCoin;

    public Animator animator;



    void Awake(){
        BannerAdsVisibility.Init();
        SoundController.InitSound();
        BackgroundAudioController.i.EnableSound(true);

        ShopArmorList.Armor[] armor = ShopArmorList.armors;
        ShopItemPackagesPref.ItemPackageInfo[] pack = ShopItemPackagesPref.packages;
        GlobalCoinFunction.ShopCoinInformation coinInfo = ShopCoinPref.coinsInformation;
    }
    void Start(){
        name = "StartSceneController";
		Application.targetFrameRate = 60;

        if (!RemoveAdsPref.IsAdRemoved())
            GlobalFunction.showAds(true);
        else
        {
            GlobalFunction.showAds(false);
        }
			GameObject.Find ("SinglePlayer/Score").GetComponent<Text> ().text = GameLanguage.getText ("SSBestScore")+": " + GamePref.getScore ();
            
            bool soundEnabled = SoundButtonController.isSoundEnable();

            // Weapons take precedence when both flags are set: tab 0 is shown for weapons and tab
            // 3 for armor.
            if (showShopWeapon)
            {
                if (shopCoin == null)
                    shopCoin = Instantiate<ShopCoinController>(Resources.Load<ShopCoinController>("ShopCoins"),UniGOFunc.upperCanvas().transform, false);
                shopCoin.show(0);
            }
            else if (showShopArmor)
            {
                if (shopCoin == null)
                    shopCoin = Instantiate<ShopCoinController>(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
                shopCoin.show(3);
            }

            // Both flags are reset so that a request opens the shop only once.
            showShopWeapon = false;
            showShopArmor = false;

        ExecuteOnMainThreadController.Init();

    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape))
        {
			Application.Quit ();
		}
	}

    public void playButton()
    {
        GameSceneManager.playingScene();
	}

    public void twoPlayerButton()
    {
        GameSceneManager.twoPlayer();
    }

	public void rateButton()
    {
        GlobalFunction.rateButton();
	}

    public void moreGameButton()
    {
        GlobalFunction.moreGameButton();
    }

    public void shopCoinButton(){
        GameObject.FindObjectOfType<CoinViewController>().showWeapons();
    }

    public void giftButton() {
    }

    public void startTimer()
    {
        // Calls startTimer on the current Android activity obtained through
        // UnityPlayer.currentActivity, which works only in an Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("startTimer");
    }

    public void updateTime(String time)
    {
    }

    public void timeFinish()
    {
    }

    public void getCoin()
    {
        GiftPrefs.setDay(getDay());
        // Random.Range with integers excludes the upper bound, so the gift is 10 to 30 coins.
        GamePref.addCoin(UnityEngine.Random.Range(10,31));
        // Refreshes the coin display so it shows the new total.
        GameObject.Find("CoinManager").GetComponent<CoinViewController>().applyView(GamePref.getCoin());
        startTimer();
    }


    public void spinButton(){
        GameSceneManager.spin();
    }

    void OnDestroy()
    {

    }

    string getDay()
    {
        // Month and day are not zero-padded.
        return DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;
    }

}
