/*
 * Holds a price-change callback and a lazily built array of seven display prices, which match the
 * prices of ShopItemPackagesPref.packages in the same order; SaleInformationIOS is a plain holder
 * whose sale and saled_price default to zero.
 */
using UnityEngine;
using System;

public static class ShopPackageFunction
{
    /// <summary>
    /// Empty delegate default, so invoking it with no subscribers doesn't throw.
    /// </summary>
    public static System.Action onPriceChanged = delegate{
    };

    static ShopPackageInfo[] _packagesInfo;

    public static ShopPackageInfo[] packagesInfo {
        get {
            if (_packagesInfo == null) {
                _packagesInfo = new ShopPackageInfo[] {
                new ShopPackageInfo () { Price = "0.99 $" },
                new ShopPackageInfo () { Price = "2.99 $" },
                new ShopPackageInfo () { Price = "0.99 $" },
                new ShopPackageInfo () { Price = "2.99 $" },
                new ShopPackageInfo () { Price = "0.99 $" },
                new ShopPackageInfo () { Price = "2.99 $" },
                new ShopPackageInfo () { Price = "2.99 $" }
                };
            }
            return _packagesInfo;
        }
    }

    public class ShopPackageInfo
    {
        public string Price;
    }



    public class SaleInformationIOS
    {
        public int sale = 0;
        public float saled_price = 0;
    }
}
