/*
 * Presents a purchase popup for one armor, which can be bought with coins, diamonds, an in-app
 * purchase or a set number of rewarded video ads. The static Show methods pick an armor,
 * instantiate the popup and assign Armor before Unity calls Start, which fills the texts and
 * chooses which buy buttons appear. Every buy path ends in BuyComplete, which records the
 * purchase, equips the armor, refreshes the views and hides the popup. BuyArmorNotificationPref
 * keeps a persisted counter that gates the enough-coin offer.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BuyArmorNotificationController : MonoBehaviour
{
    /// <summary>
    /// Not serialized, so the prefab never sets it; callers assign it right after instantiation,
    /// before Start dereferences it.
    /// </summary>
    [System.NonSerialized]
    public ShopArmorList.Armor Armor;

    public Popup popup;
    public Transform AnimationImage;
    public Text TitleDescription;
    public Text HealthText;
    public Text SkillText;
    public Text CoinText;
    public Text DiamondText;
    public Text OldIAPText;
    public Text IAPText;
    public Text VideoAdsText;

    public Transform CoinButton;
    public Transform DiamondButton;
    public Transform IAPButton;
    public Transform VideoAdsButton;

    void Start()
    {
        ShopCharacterAnimationImageController AnimationImageController = Armor.getAnimationImage();
        ShopCharacterAnimationImageController newAnimationImage = Instantiate(AnimationImageController, AnimationImage);
        newAnimationImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0);

        // The Enough title is used only for coin-priced armors the player can already afford;
        // armors priced at 0 or below always get the plain title.
        if (Armor.price > 0 && GamePref.getCoin() >= Armor.price)
        {
            TitleDescription.text = string.Format(GameLanguage.getText("CharacterNotificationTitleEnough"), Armor.name);
        }
        else
        {
            TitleDescription.text = string.Format(GameLanguage.getText("CharacterNotificationTitle"), Armor.name);
        }

        // Shows health as a base of 100 plus the armor's boost, rounded; a boost of 25.6 displays
        // 126.
        HealthText.text = Mathf.RoundToInt(100 + Armor.boostHealth).ToString();
        SkillText.text = Armor.SkillDescription;
        CoinText.text = Armor.price.ToString();
        DiamondText.text = Armor.DiamondPrice.ToString();

        // The old price is shown struck out only when both the armor's sale value and the computed
        // sale info are neither 0 nor 100; otherwise a single price is shown at its anchor origin.
        if (Armor.IAPSale != 0 && Armor.IAPSale != 100)
        {
            ShopArmorList.IAPSaleInfo Info = Armor.getIAPInfo();

            if (Info.SalePercentage != 0 && Info.SalePercentage != 100)
            {
                OldIAPText.text = Armor.IAP + " $";
                IAPText.text = Info.SalePrice + " $";
                OldIAPText.gameObject.SetActive(true);
            }
            else
            {
                OldIAPText.gameObject.SetActive(false);
                IAPText.text = Armor.IAP + " $";
                IAPText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0);
            }
        }
        else
        {
            OldIAPText.gameObject.SetActive(false);
            IAPText.text = Armor.IAP + " $";
            IAPText.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0);
        }

        // Progress text such as (2/5), with the number already watched highlighted.
        VideoAdsText.text = "(<color=#FFDD18>" + Armor.pref.getAds() + "</color>/" + Armor.video + ")";

        // Exactly one currency button appears: coins for a positive price, diamonds otherwise.
        CoinButton.gameObject.SetActive(Armor.price > 0);
        DiamondButton.gameObject.SetActive(Armor.price <= 0);

        // Armors needing no videos are sold by in-app purchase; any other armor offers the video
        // path instead, never both.
        if (Armor.video == 0)
        {
            IAPButton.gameObject.SetActive(true);
            VideoAdsButton.gameObject.SetActive(false);
        }
        else
        {
            IAPButton.gameObject.SetActive(false);
            VideoAdsButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Set by BuyComplete; every buy method returns early once it is true, so no new purchase
    /// starts after a completed one.
    /// </summary>
    bool BuyCompleted = false;

    public void BuyCoin()
    {
        if (BuyCompleted)
        {
            return;
        }

        // Too few coins opens the shared not-enough-coin prompt and charges nothing; otherwise the
        // price is deducted before the purchase is recorded.
        if (GamePref.getCoin() < Armor.price)
        {
            CoinViewController.NotEnoughCoinAll();
        }
        else
        {
            GamePref.addCoin(-Armor.price);
            BuyComplete();
            CoinViewController.UpdateUIAll(duration: 0.6f);
        }
    }

    public void BuyDiamond()
    {
        if (BuyCompleted)
        {
            return;
        }

        if (GamePref.getDiamond() < Armor.DiamondPrice)
        {
            DiamondController.NotEnoughDiamondAll();
        }
        else
        {
            GamePref.addDiamond(-Armor.DiamondPrice);
            BuyComplete();
            DiamondController.UpdateUIAll(duration: 0.6f);
        }
    }

    public void BuyPurchase()
    {
        if (BuyCompleted)
        {
            return;
        }

        // Completion happens only inside the callback and only on success, so a failed purchase
        // leaves the popup open.
        GlobalFunction.purchaseCharacter(Armor, (bool success) =>
        {
            if (success)
            {
                BuyComplete();
            }
        });
    }

    public void BuyVideoAds()
    {
        if (BuyCompleted)
        {
            return;
        }

        GlobalFunction.itemVideoRewardAds(() =>
        {
            //before ads

        }, (bool success) =>
        {
            //after ads
            if (success)
            {
                //ads success
                Armor.pref.addAds(1);

                // Each successful ad adds one to the armor's count; reaching Armor.video, e.g. the
                // fifth of five ads, completes the purchase, while earlier ads only refresh the
                // progress text.
                if (Armor.pref.getAds() >= Armor.video)
                {
                    BuyComplete();
                }
                else
                {
                    VideoAdsText.text = "(<color=#FFDD18>" + Armor.pref.getAds() + "</color>/" + Armor.video + ")";
                }
            }
        });
    }

    public void BuyComplete()
    {
        BuyCompleted = true;
        Armor.pref.buy();

        // Equips the bought armor by its position in ShopArmorList.armors, found by searching the
        // array.
        ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(Armor));

        CoinViewController.UpdateUIAll(duration: 0.6f);
        ShopArmorItemController.UpdateUIAll();
        ShopCoinController.ItemBuySound();

        popup.hide();
    }

    void OnDisable()
    {
        // Whenever this object is disabled it is destroyed, so each offer is shown by a fresh
        // instance.
        Destroy(gameObject);
    }

    /// <summary>
    /// Number of calls to ShowEnoughCoinNotification needed before the offer can appear.
    /// </summary>
    static int ShowNotificationCount = 5;
    /// <summary>
    /// Counts one call, then shows the offer only once the counter reaches 5 and an armor
    /// qualifies: used time reached its expiry time, priced in coins and affordable. The most
    /// expensive one wins, e.g. with 1200 coins and prices 500, 1000 and 1500 it picks 1000.
    /// Showing resets the counter; without a qualifying armor the counter keeps climbing, so the
    /// offer appears at the first later call that finds one.
    /// </summary>
    public static void ShowEnoughCoinNotification()
    {
        long TotalCoin = GamePref.getCoin();

        BuyArmorNotificationPref.SetArmorNotificationCount(BuyArmorNotificationPref.GetArmorNotificationCount() + 1);

        ShopArmorList.Armor NotUsedArmor = ShopArmorList.armors.Where(armor => armor.pref.getUsedTime() >= armor.expiryTime && armor.price <= TotalCoin && armor.price > 0).OrderBy(armor => armor.price).LastOrDefault();

        if (NotUsedArmor != null && BuyArmorNotificationPref.GetArmorNotificationCount() >= ShowNotificationCount)
        {
            BuyArmorNotificationController NotificationController = UniGOFunc.InstantiatePopupAdsSize<BuyArmorNotificationController>("Buy Armor Notification");
            NotificationController.Armor = NotUsedArmor;
            BuyArmorNotificationPref.SetArmorNotificationCount(0);
        }
    }

    /// <summary>
    /// Same selection as ShowEnoughCoinNotification, but it leaves the counter untouched.
    /// </summary>
    public static bool IsEnoughCoinNotificationAvailable()
    {
        long TotalCoin = GamePref.getCoin();

        ShopArmorList.Armor NotUsedArmor = ShopArmorList.armors.Where(armor => armor.pref.getUsedTime() >= armor.expiryTime && armor.price <= TotalCoin && armor.price > 0).OrderBy(armor => armor.price).LastOrDefault();

        return NotUsedArmor != null;
    }

    public static void ShowNotification()
    {
        // Ordering by a random key shuffles the qualifying armors, so a random one is shown;
        // unlike the enough-coin offer there is no price condition.
        ShopArmorList.Armor NotUsedArmor = ShopArmorList.armors.Where(armor => armor.pref.getUsedTime() >= armor.expiryTime).OrderBy(armor => Random.Range(0, 1000)).LastOrDefault();

        if (NotUsedArmor != null)
        {
            BuyArmorNotificationController NotificationController = UniGOFunc.InstantiatePopupAdsSize<BuyArmorNotificationController>("Buy Armor Notification");
            NotificationController.Armor = NotUsedArmor;
            // Also resets the enough-coin counter, so any shown armor offer restarts its five-call
            // wait.
            BuyArmorNotificationPref.SetArmorNotificationCount(0);
        }
    }

    /// <summary>
    /// The random ordering cannot change the result; it is true whenever any armor qualifies.
    /// </summary>
    public static bool IsNotificationAvailable()
    {
        ShopArmorList.Armor NotUsedArmor = ShopArmorList.armors.Where(armor => armor.pref.getUsedTime() >= armor.expiryTime).OrderBy(armor => Random.Range(0, 1000)).LastOrDefault();

        return NotUsedArmor != null;
    }

    public static int GetNotificationLength()
    {
        return ShopArmorList.armors.Where(armor => armor.pref.getUsedTime() >= armor.expiryTime).Count();
    }

    public static void ShowSaleNotification()
    {
        // Keeps armors whose sale passes the same two checks Start uses to show a struck-out price
        // and that meet the expiry condition, then picks one at random.
        ShopArmorList.Armor SaleArmor = ShopArmorList.armors.Where(armor => {

            bool HaveSaleSystem = false;

            if (armor.IAPSale != 0 && armor.IAPSale != 100)
            {
                ShopArmorList.IAPSaleInfo IAPInfo = armor.getIAPInfo();

                if (IAPInfo.SalePercentage != 0 && IAPInfo.SalePercentage != 100)
                {
                    HaveSaleSystem = true;
                }
            }

            return HaveSaleSystem && armor.pref.getUsedTime() >= armor.expiryTime;

        }).OrderBy(armor => Random.Range(0, 1000)).LastOrDefault();

        if (SaleArmor != null)
        {
            BuyArmorNotificationController NotificationController = UniGOFunc.InstantiatePopupAdsSize<BuyArmorNotificationController>("Buy Armor Notification");
            NotificationController.Armor = SaleArmor;
            BuyArmorNotificationPref.SetArmorNotificationCount(0);
        }
    }

    public static bool isSaleNotification()
    {
        ShopArmorList.Armor SaleArmor = ShopArmorList.armors.Where(armor => {

            bool HaveSaleSystem = false;

            if (armor.IAPSale != 0 && armor.IAPSale != 100)
            {
                ShopArmorList.IAPSaleInfo IAPInfo = armor.getIAPInfo();

                if (IAPInfo.SalePercentage != 0 && IAPInfo.SalePercentage != 100)
                {
                    HaveSaleSystem = true;
                }
            }

            return HaveSaleSystem && armor.pref.getUsedTime() >= armor.expiryTime;

        }).OrderBy(armor => Random.Range(0, 1000)).LastOrDefault();

        return SaleArmor != null;
    }
}

public static class BuyArmorNotificationPref
{
    /// <summary>
    /// Persisted counter read by ShowEnoughCoinNotification; it defaults to 0 and each change is
    /// saved at once.
    /// </summary>
    private static string ArmorNotificationCountKey = "ArmorNotificationCount";
    public static int GetArmorNotificationCount()
    {
        return PlayerPrefs.GetInt(ArmorNotificationCountKey, 0);
    }

    public static void SetArmorNotificationCount(int Number)
    {
        PlayerPrefs.SetInt(ArmorNotificationCountKey, Number);
        PlayerPrefs.Save();
    }
}
