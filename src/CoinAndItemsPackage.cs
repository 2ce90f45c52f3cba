/*
 * Shop package asset that grants its configured coins and item counts when bought, then sets
 * PowerButtonPref auto to true and calls RemoveAdsPref.RemoveAds; its price text and catalog entry
 * come from ShopItemPackagesPref at itemID.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopPackage", menuName = "StickmanArcher/ShopPackage", order = 1)]
public class CoinAndItemsPackage : ShopPackageInterface
{
    /// <summary>
    /// Index into ShopItemPackagesPref.packages; when it is out of range, Price and globalInfo
    /// throw.
    /// </summary>
    public int itemID;
    public int coins;
    public int healthItems;
    public int superdamageItems;
    public int shieldItem;
    public int freezeItem;

    public override string Price()
    {
        return ShopItemPackagesPref.packages [itemID].Price;
    }

    public override bool isAvailableToBuy()
    {
        return true;
    }

    public override void buyPackage()
    {
        // Only positive counts are granted; zero or negative fields are skipped.
        if (coins > 0) {
            GamePref.addCoin (coins);
            CoinViewController.UpdateUIAll (0f, 0.6f);
        }
        if (healthItems > 0) {
            ItemPref.addHealthItem (healthItems);
        }
        if (superdamageItems > 0) {
            ItemPref.addSuperDamageItem (superdamageItems);
        }
        if (shieldItem > 0) {
            ItemPref.addShieldItem (shieldItem);
        }
        if (freezeItem > 0) {
            ItemPref.addFreezeItem (freezeItem);
        }
        // Runs on every purchase, whatever the counts.
        PowerButtonPref.SetAuto (true);
        RemoveAdsPref.RemoveAds ();
    }

    public override ShopItemPackagesPref.ItemPackageInfo globalInfo ()
    {
        return ShopItemPackagesPref.packages [itemID];
    }
}
