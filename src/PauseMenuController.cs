/*
 * Runs the pause menu. Show activates it with a banner and an interstitial ad, and Continue hides
 * it and the banner. Home and ResetGame request a timed interstitial, load a scene and hide the
 * banner. A StopTimeRegister component is added at Start. The three shop buttons share one
 * ShopCoins panel, created on first use under the upper canvas, and open it with different
 * indices.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuController : MonoBehaviour
{
    public Popup popup;
    ShopCoinController shopCoin;
    // Use this for initialization
    void Start()
    {
        this.name = "PauseMenuController";
        this.gameObject.AddComponent<StopTimeRegister>();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        showBanner();
        showInterstitial();
    }
    public void Home()
    {
        Debug.Log("home");
        GlobalFunction.TimelyShowInterstitialAds();
        GameSceneManager.startMenu();
        hideBanner();
    }
    public void ResetGame()
    {
        GlobalFunction.TimelyShowInterstitialAds();
        GameSceneManager.resetCurrentScene();
        hideBanner();
    }
    public void Continue()
    {
        gameObject.SetActive(false);
        hideBanner();
    }
    public void showBanner()
    {
        MyAdManager.showBanner("", "", MyAdManager.bannerId, "");
    }
    public void hideBanner()
    {
        MyAdManager.hideBanner(MyAdManager.bannerId);
    }

    void showInterstitial()
    {
        MyAdManager.showInterstial("", "", MyAdManager.interstialId, "");
    }
    public void ShopCoin()
    {
        // Created once and reused; later calls only pass the index, 1 here, 0 for weapons and 2
        // for items.
        if (shopCoin == null)
        {
            // Instantiated with worldPositionStays false, so its layout is taken relative to the
            // upper canvas.
            shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
        }
        shopCoin.show(1);
    }
    public void ShopWeapon()
    {
        if (shopCoin == null)
        {
            shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
        }
        shopCoin.show(0);
    }
    public void ShopItem()
    {
        if (shopCoin == null)
        {
            shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
        }
        shopCoin.show(2);
    }
}
