/*
 * Static catalog of the seven purchasable packages, built on first access and kept for the run.
 * Each ItemPackageInfo holds a store product ID, a display price, a resource name and a title, and
 * it lazily loads and caches its sprite ("img_" + resourceName), its ShopPackageInterface asset
 * ("script_" + resourceName) and its IAPProduct.
 */
using UnityEngine;
using System;

public static class ShopItemPackagesPref
{
    /// <summary>
    /// The built-in packages; entry i's "script_" asset holds itemID i and what the package grants.
    /// </summary>
    static ItemPackageInfo[] _packages;
    /// <summary>
    /// The array index is the package ID used by packageID, itemID and purchaseItemsPackage.
    /// </summary>
    public static ItemPackageInfo[] packages
    {
        get
        {
            if (_packages == null) {
                _packages = new ItemPackageInfo[] {
                    new ItemPackageInfo () { ProductID = "arrowmaster.package1", Price = "0.99 $", resourceName = "HealthPackage", title = "Health Pack" },
                    new ItemPackageInfo () { ProductID = "arrowmaster.package2", Price = "2.99 $", resourceName = "HealthPackageBig", title = "Big Health Pack" },
                    new ItemPackageInfo () { ProductID = "arrowmaster.package3", Price = "0.99 $", resourceName = "SuperDamagePackage", title = "Super Damage Pack" },
                    new ItemPackageInfo () { ProductID = "arrowmaster.package4", Price = "2.99 $", resourceName = "SuperDamagePackageBig", title = "Big Super Damage Pack" },
                    new ItemPackageInfo () { ProductID = "arrowmaster.package5", Price = "0.99 $", resourceName = "ShieldFreezePackage", title = "Shield and Freeze Pack" },
                    new ItemPackageInfo () { ProductID = "arrowmaster.package6", Price = "2.99 $", resourceName = "CoinAndItemsPackage", title = "Coins and Items Pack" },
                    new ItemPackageInfo () { ProductID = "arrowmaster.package7", Price = "2.99 $", resourceName = "WeaponsPackage", title = "All Weapons Pack" },
                };
            }
            return _packages;
        }
    }


    public class ItemPackageInfo
    {
        public string ProductID;
        /// <summary>
        /// Display text only; nothing here parses it as a number.
        /// </summary>
        public string Price;
        public string resourceName;
        public string title;
        public string description;
        /// <summary>
        /// Starts as an empty delegate so invoking it without subscribers doesn't throw.
        /// </summary>
        public System.Action OnBuySuccess = delegate{
        };
        Sprite _image;
        ShopPackageInterface _script;
        IAPProduct _IAPProduct;

        public Sprite image {
            get {
                // Unity's == null also treats a destroyed sprite as null, so it is reloaded.
                if (_image == null) {
                    _image = Resources.Load<Sprite> ("img_" + resourceName);
                }
                return _image;
            }
        }

        public ShopPackageInterface script {
            get {
                if (_script == null) {
                    // With resourceName "HealthPackage" this loads "script_HealthPackage"; a
                    // missing or mistyped asset gives null, which the check above retries on every
                    // access.
                    _script = Resources.Load<ShopPackageInterface> ("script_" + resourceName);
                }
                return _script;
            }
        }

        public IAPProduct IAPProduct {
            get {
                if (_IAPProduct == null) {
                    // A lookup that returns null is repeated on each access.
                    _IAPProduct = IAPProductList.GetProductByName (ProductID);
                }
                return _IAPProduct;
            }
        }
    }
}
