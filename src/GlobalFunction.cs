/*
 * Collects static entry points for ads, sharing, rating and purchases. Purchase helpers find an
 * IAPProduct by shop index, by list position or by a built product name, and pass the caller's
 * completion callback to its buy. Several ad and reward hooks are empty or answer at once. Video
 * rewards go through VideoRewardAds, requestX2Coin reports a multiplier of 1, and RequestGiftCode
 * reports success. ExecuteOnMainThread is a shared public queue of actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public static class GlobalFunction
{
    public class IntEvent : UnityEvent<int>
    {

    }

    public static Queue<Action> ExecuteOnMainThread = new Queue<Action>();
    #region Declare
    public static void PushEvent(string value)
    {
        AnFunction.PushEvent(value);
    }

    public static void TimelyShowInterstitialAds()
    {

    }
    public static void showAds(bool show)
    {

    }
    public static float GetBannerAdsPixelHeight()
    {

        float bannerH;
        // Converts the screen height to density-independent units (160 per inch), picks a banner
        // of 32, 50 or 90 units, and scales back to pixels. For example, 1920 px at 480 dpi gives
        // 640 units, so 50, returned as 50 × 3 = 150 px. If Screen.dpi is 0, the height becomes
        // infinite, the 90 branch is taken and the result is 0.
        float screenHeightDp = Screen.height / Screen.dpi * 160;
        if (screenHeightDp <= 400)
            bannerH = 32;
        else if (screenHeightDp <= 720)
            bannerH = 50;
        else //>720
            bannerH = 90;

        return bannerH * (Screen.dpi / 160);
    }
    #endregion

    public static void purchase(int buttonID, Action<bool> OnComplete)
    {
        // buttonID indexes ShopCoinPref.coinsInformation.items directly and must be in range.
        ShopCoinPref.coinsInformation.items[buttonID].IAPProduct.buy(OnComplete);
    }

    #region Share - Rate - MoreGame
    public static void rateButton()
    {
        ShareFunction.Rate();
    }
    #endregion


    public static void moreGameButton()
    {
        ShareFunction.MoreGame();
    }

    public static void onePlayerShareScore()
    {
        ShareFunction.ShareImage();
    }

    public static void twoPlayerShareScore()
    {
    }
    #region Save me Request Reward Ads
    public static void saveMeRequest(UnityEvent onSuccessEvent, UnityEvent onFailedEvent)
    {
        // Exactly one of the two events is invoked for each video result.
        VideoRewardAds.showVideo((success) =>
        {
            if (success)
            {
                onSuccessEvent.Invoke();
            }
            else
            {
                onFailedEvent.Invoke();
            }

        });

    }
    #endregion
    #region Item Using Video Reward Ads
    public static void itemVideoRewardAds(Action onStart, Action<bool> onFinish)
    {
        // onStart runs before the video request; onFinish receives the video's success flag.
        onStart();
        VideoRewardAds.showVideo((success) =>
        {
            onFinish(success);
        });
    }
    #endregion
    #region Purchase Items - Character - Video - Diamond
    public static void purchaseItemsPackage(int Index, Action<bool> onComplete)
    {
        ShopItemPackagesPref.packages[Index].IAPProduct.buy(onComplete);
    }

    public static void purchaseCharacter(ShopArmorList.Armor character, Action<bool> onComplete)
    {
        string price = character.getIAPInfo().SalePrice;
        string id = character.ID;
        int index2 = ShopArmorList.armors.ToList().IndexOf(character);

        Debug.Log("Request Purchase Character name=" + id + ", price=" + price + " $");

        // The product name is built from the armor ID with the same prefix IAPProductList uses
        // when registering armors, so the two must stay in step.
        IAPProductList.GetProductByName("arrowmaster." + id).buy(onComplete);
    }

    public static void purchaseDiamond(GlobalCoinFunction.DiamondItem diamond, Action<bool> onDone)
    {
        // The diamond's position plus one forms the product name, matching the numbering
        // IAPProductList registers; a diamond not in the array gives index -1 and suffix 0, which
        // matches no registered product.
        int index = Array.IndexOf(ShopDiamondPref.diamonds.items, diamond);
        IAPProductList.GetProductByName("arrowmaster.diamond" + (index + 1)).buy(onDone);
    }
    #endregion
    #region X2 Coin  - BannerAds - Interstital Ads
    public static void requestX2Coin(Action<int> OnSuccess)
    {
        OnSuccess(1);
    }
    #endregion

    public static void PurchaseRemoveAd(Action<bool> OnCompleted)
    {
        IAPProductList.GetProductByName("arrowmaster.removeads").buy(OnCompleted);
    }


    public static void PurchaseDiamondRevive(Action<bool> OnCompleted)
    {
        IAPProductList.GetProductByName("arrowmaster.diamondrevive").buy(OnCompleted);
    }

    #region Deprecated

    public static bool checkreadyvideoads()
    {
        return true;
    }


    #endregion

    public static void RestorePurchase()
    {
        // Only sets the restored flag the first time; no store restore is requested here.
        if (!RestorePurchasePref.isRestoredPurchase())
        {
            RestorePurchasePref.setPurchaseRestored();
        }
    }

    public static void RequestBannerAdsVisibility(Action<bool> returnVisibility)
    {

    }

    public static void RequestGiftCode(string giftcode, Action<bool> onFinish)
    {
        onFinish(true);
    }
}
