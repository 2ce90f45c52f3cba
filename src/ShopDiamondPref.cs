using UnityEngine;

/// <summary>
/// Caches the diamond pack list that the shop items read. It is loaded from JSON in PlayerPrefs,
/// with a built-in six-pack list used otherwise.
/// </summary>
public static class ShopDiamondPref
{
    static string DiamondPriceKey = "DiamondPrice";
    
    static GlobalCoinFunction.ShopDiamondInformation _diamonds;
    public static GlobalCoinFunction.ShopDiamondInformation diamonds
    {
        get
        {
            // Loaded on first access, and again after setPriceInformation clears this cache.
            if (_diamonds == null)
            {
                _diamonds = getPriceInformation();
            }

            return _diamonds;
        }
    }
    
    public static GlobalCoinFunction.ShopDiamondInformation getPriceInformation()
    {
        var info = JsonUtility.FromJson<GlobalCoinFunction.ShopDiamondInformation>(
            PlayerPrefs.GetString(DiamondPriceKey, ""));

        // Missing, unreadable or empty JSON gives the built-in list instead of null, so callers
        // always get an items array.
        if (info == null || info.items == null || info.items.Length == 0)
        {
            // The built-in list is not written to PlayerPrefs, so a later setPriceInformation
            // replaces it completely.
            return new GlobalCoinFunction.ShopDiamondInformation()
            {
                items = new GlobalCoinFunction.DiamondItem[]{
                    new GlobalCoinFunction.DiamondItem(){Diamond = 100, FreeDiamond = 0, IAP = "0.99"},
                    new GlobalCoinFunction.DiamondItem(){Diamond = 200, FreeDiamond = 20, IAP = "1.99"},
                    new GlobalCoinFunction.DiamondItem(){Diamond = 500, FreeDiamond = 75, IAP = "4.99"},
                    new GlobalCoinFunction.DiamondItem(){Diamond = 1000, FreeDiamond = 200, IAP = "9.99"},
                    new GlobalCoinFunction.DiamondItem(){Diamond = 2000, FreeDiamond = 500, IAP = "19.99"},
                    new GlobalCoinFunction.DiamondItem(){Diamond = 5000, FreeDiamond = 1500, IAP = "49.99"},
                }
            };
        }

        return info;
    }

    public static void setPriceInformation(GlobalCoinFunction.ShopDiamondInformation diamonds)
    {
        // The whole object is saved, which matches the shape getPriceInformation reads back.
        PlayerPrefs.SetString(DiamondPriceKey, JsonUtility.ToJson(diamonds));
        PlayerPrefs.Save();
        // Items that are already enabled keep their old text until they are enabled again.
        _diamonds = null;
    }
}
