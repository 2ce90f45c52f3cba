/*
 * Offers ways to buy the character just tried, indexed by TrialSceneController.armorID. Start
 * places the character's animation image and calls UpdateUI, which fills in the prices and shows
 * either the coin or diamond button and either the IAP or video button. Every purchase path ends
 * in BuyComplete, which marks the armor bought, makes it current and starts play. close instead
 * returns to the menu with the armor shop tab requested.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TrialCharacterGameCompleteController : MonoBehaviour
{
    public RectTransform CharacterAnimationImage;
    public Transform CoinPriceButton, DiamondPriceButton, IAPButton, VideoAdsButton;
    public Text price, DiamondPrice, OldIAP, IAP, VideoAds;

    void Start()
    {
        ShopArmorList.Armor data = ShopArmorList.armors[TrialSceneController.armorID];

        ShopCharacterAnimationImageController anim = Instantiate<ShopCharacterAnimationImageController>(data.getAnimationImage(), CharacterAnimationImage, false);
        // Centres the spawned animation inside its container.
        anim.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

        UpdateUI();
    }

    public void UpdateUI()
    {
        ShopArmorList.Armor data = ShopArmorList.armors[TrialSceneController.armorID];

        price.text = data.price.ToString();
        DiamondPrice.text = data.DiamondPrice.ToString();


        // The struck-through old price is shown only when IAPSale and the sale percentage are both
        // neither 0 nor 100. For example, a 30 percent sale shows IAP as the old price and
        // SalePrice as the current one, while 0 shows a single price.
        if (data.IAPSale != 0 && data.IAPSale != 100)
        {
            var saleInfo = data.getIAPInfo();
            if (saleInfo.SalePercentage != 0 && saleInfo.SalePercentage != 100)
            {
                OldIAP.text = data.IAP + " $";
                IAP.text = saleInfo.SalePrice + " $";

                OldIAP.gameObject.SetActive(true);
            }
            else
            {
                OldIAP.gameObject.SetActive(false);
                // With no old price shown, the single price is moved back to the centre.
                IAP.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

                IAP.text = data.IAP + " $";
            }
        }
        else
        {
            OldIAP.gameObject.SetActive(false);
            IAP.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

            IAP.text = data.IAP + " $";
        }

        // Renders as "(watched/needed)" with the watched count highlighted.
        VideoAds.text = "(<color=#FFDD18>" + data.pref.getAds() + "</color>/" + data.video + ")";

        // A coin price of zero or less switches the offer to diamonds; any video requirement
        // replaces the IAP button.
        CoinPriceButton.gameObject.SetActive(data.price > 0);
        DiamondPriceButton.gameObject.SetActive(data.price <= 0);
        IAPButton.gameObject.SetActive(data.video <= 0);
        VideoAdsButton.gameObject.SetActive(data.video > 0);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }


    public void buyCoin()
    {
        ShopArmorList.Armor data = ShopArmorList.armors[TrialSceneController.armorID];
        // While used time is below expiryTime, play starts without charging anything.
        if (data.pref.getUsedTime() < data.expiryTime)
        {
            GameSceneManager.playingScene();
        }
        else
        {
            if (GamePref.getCoin() >= data.price)
            {
                // Coins are deducted before BuyComplete: with 120 coins and a price of 100, 20
                // remain.
                GamePref.addCoin(-data.price);
                CoinViewController.UpdateUIAll(0, 0.6f);
                BuyComplete(data);
            }
            else
            {
                CoinViewController.NotEnoughCoinAll();
            }
        }
    }

    public void buyDiamond()
    {
        ShopArmorList.Armor data = ShopArmorList.armors[TrialSceneController.armorID];
        // The same used-time check as buyCoin applies, this time before charging diamonds.
        if (data.pref.getUsedTime() < data.expiryTime)
        {
            GameSceneManager.playingScene();
        }
        else
        {
            if (GamePref.getDiamond() >= data.DiamondPrice)
            {
                GamePref.addDiamond(-data.DiamondPrice);
                DiamondController.UpdateUIAll(0, 0.6f);
                BuyComplete(data);
            }
            else
            {
                DiamondController.NotEnoughDiamondAll();
            }
        }
    }

    public void BuyIAP()
    {
        var item = ShopArmorList.armors[TrialSceneController.armorID];
        // Only a successful purchase completes; on failure the screen stays unchanged.
        GlobalFunction.purchaseCharacter(item, (bool success) =>
        {
            if (success)
            {
                BuyComplete(item);
            }
        });
    }

    public void BuyVideoAds()
    {
        var prop = ShopArmorList.armors[TrialSceneController.armorID];
        GlobalFunction.itemVideoRewardAds(() => {

        }, (bool success) =>
        {
            if (success)
            {
                prop.pref.addAds(1);

                // Once the watched count reaches the required number the armor is granted;
                // otherwise UpdateUI refreshes the shown count.
                if (prop.pref.getAds() >= prop.video)
                {
                    BuyComplete(prop);
                }
                else
                {
                    UpdateUI();
                }
            }
        });
    }

    void BuyComplete(ShopArmorList.Armor property)
    {
        property.pref.buy();
        // Selects the armor by looking up its position in ShopArmorList.armors.
        ShopArmorList.setCurrentArmor(Array.IndexOf(ShopArmorList.armors, property));

        GameSceneManager.playingScene();
    }

    public void close()
    {
        StartSceneController.showShopWeapon = false;
        // StartSceneController reads this flag in Start and opens the shop on the armor tab.
        StartSceneController.showShopArmor = true;
        GameSceneManager.startMenu();
    }

    static Action OnSuccess;
}
