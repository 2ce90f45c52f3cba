/*
 * Opens and closes the settings panel, showing the banner ad while it is open and hiding it on
 * close. The remaining handlers forward to sharing, more-games, rating and purchase-restore
 * functions.
 */
using UnityEngine;

public class StartSceneSettingUIController : MonoBehaviour {

    void Start () {
        
    }

    public void Show()
    {
        gameObject.SetActive(true);
        MyAdManager.showBanner("","",MyAdManager.bannerId,"");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        MyAdManager.hideBanner(MyAdManager.bannerId);
    }

    public void Share()
    {
        ShareFunction.ShareLink();
    }

    public void MoreGame()
    {
        GlobalFunction.moreGameButton();
    }

    public void Rate()
    {
        GlobalFunction.rateButton();
    }

    public void RestorePurchase()
    {
        GlobalFunction.RestorePurchase();
    }
}
