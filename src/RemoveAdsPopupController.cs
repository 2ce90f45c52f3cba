/*
 * Runs the remove-ads purchase popup. A successful purchase stores the flag, grants 3500 coins and
 * destroys every remove-ads button.
 */
using UnityEngine;

public class RemoveAdsPopupController : MonoBehaviour
{
    public Popup Popup;
    int AddCoin = 3500;

    void Start()
    {
    }

    public void BuyButton()
    {
        // Nothing is changed on a failed purchase, so the popup stays open.
        GlobalFunction.PurchaseRemoveAd((success) =>
        {
            if (success)
            {
                RemoveAdsPref.RemoveAds();

                GamePref.addCoin(AddCoin);
                CoinViewController.UpdateUIAll(0, 0.6f);

                foreach (RemoveAdsButtonController rmBtnController in FindObjectsOfType<RemoveAdsButtonController>())
                {
                    Destroy(rmBtnController.gameObject);
                }

                ShopCoinController.ItemBuySound();
                Popup.hide();
            }
        });
        
    }

    void OnDisable()
    {
        // The popup destroys itself when disabled, so the button's cached reference becomes null
        // and its next click creates a fresh popup.
        Destroy(gameObject);
    }
   
    public static RemoveAdsPopupController ShowPopup()
    {
        return UniGOFunc.InstantiatePopupAdsSize<RemoveAdsPopupController>("Remove Ads Popup");
    }
}
