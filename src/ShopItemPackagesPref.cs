using UnityEngine;
using System;

public static class ShopItemPackagesPref
{
    /// <summary>
    /// Starts as an empty array, so any index into packages throws until another writer fills the
    /// backing field.
    /// </summary>
    static ItemPackageInfo[] _packages;
    public static ItemPackageInfo[] packages
    {
        get
        {
            if (_packages == null) {
                _packages = new ItemPackageInfo[0];
            }
            return _packages;
        }
    }


    public class ItemPackageInfo
    {
        public string ProductID;
        public string Price;
        public string resourceName;
        public string title;
        public string description;
        /// <summary>
        /// Defaults to an empty delegate so callers can invoke it without a null check.
        /// </summary>
        public System.Action OnBuySuccess = delegate{
        };
        Sprite _image;
        ShopPackageInterface _script;
        IAPProduct _IAPProduct;

        /// <summary>
        /// Loads lazily from Resources as "img_" plus resourceName and caches it; a missing asset
        /// keeps returning null and retries on every access.
        /// </summary>
        public Sprite image {
            get {
                if (_image == null) {
                    _image = Resources.Load<Sprite> ("img_" + resourceName);
                }
                return _image;
            }
        }

        public ShopPackageInterface script {
            get {
                if (_script == null) {
                    // The package script asset is expected at "script_" plus resourceName.
                    _script = Resources.Load<ShopPackageInterface> ("script_" + resourceName);
                }
                return _script;
            }
        }

        public IAPProduct IAPProduct {
            get {
                if (_IAPProduct == null) {
                    _IAPProduct = IAPProductList.GetProductByName (ProductID);
                }
                return _IAPProduct;
            }
        }
    }
}
