using UnityEngine;

/// <summary>
/// Records that purchases were restored and provides helpers that re-grant each kind of restored
/// item. Each helper also refreshes the views that show it.
/// </summary>
public static class RestorePurchasePref
{
    static string RestorePurchaseKey = "RestorePurchase";
    
    public static bool isRestoredPurchase()
    {
        return PlayerPrefs.GetInt(RestorePurchaseKey, 0) == 1;
    }

    public static void setPurchaseRestored()
    {
        PlayerPrefs.SetInt(RestorePurchaseKey, 1);
        PlayerPrefs.Save();
        
        // The flag is saved before the buttons are refreshed, because each button checks it to
        // decide whether to destroy itself.
        RestorePurchaseButtonController.UpdateUIAll();
    }

    public static void AddCoin(int number)
    {
        GamePref.addCoin(number);
        CoinViewController.UpdateUIAll(0, 0.6f);
    }
    public static void AddDiamond(int number)
    {
        GamePref.addDiamond(number);
        DiamondController.UpdateUIAll(0, 0.6f);
    }

    public static void ActiveItemPackage(ShopItemPackagesPref.ItemPackageInfo package)
    {
        package.script.buyPackage();
        // Every package view is redrawn to reflect the newly active package.
        foreach (ShopItemPackageController packageController in Object.FindObjectsOfType<ShopItemPackageController>())
        {
            packageController.UpdateView();
        }
    }


    public static void ActiveCharacter(ShopArmorList.Armor Character)
    {
        Character.pref.buy();
        ShopArmorItemController.UpdateUIAll();
    }
    
    /// <summary>
    /// RemoveAdsPref skips repeated removals, but the buttons are destroyed on every call.
    /// </summary>
    public static void RemoveAds()
    {
        RemoveAdsPref.RemoveAds();
        
        foreach (RemoveAdsButtonController rmBtnController in Object.FindObjectsOfType<RemoveAdsButtonController>())
        {
            Object.Destroy(rmBtnController.gameObject);
        }
    }
}
