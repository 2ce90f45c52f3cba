/*
 * Groups serializable data classes for shop items: coin packs tied to an in-app product, armor
 * prices, chest contents and diamond packs. Only ShopCoinItem has behaviour: it resolves its
 * IAPProduct by ProductID on first access and carries an OnBuySuccess callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
[Serializable]
public static class GlobalCoinFunction
{


    [Serializable]
    public class ShopCoinInformation
    {
        public int BestPriceIndex;
        public int MostPopularIndex;
        public ShopCoinItem[] items;

    }
    [Serializable]
    public class ShopCoinItem
    {
        public string ProductID;
        public int coin;
        public int freecoin;
        public string price;
        private IAPProduct _IAPProduct;

        /// <summary>
        /// Starts as an empty action so it can be invoked without a null check; IAPProductList
        /// calls it from the matching product's success path.
        /// </summary>
        public Action OnBuySuccess = () => { };

        public IAPProduct IAPProduct
        {
            get
            {
                if (_IAPProduct == null)
                {
                    // The lookup matches ProductID ignoring case; a null result isn't cached, so
                    // the next read tries again.
                    _IAPProduct = IAPProductList.GetProductByName(ProductID);
                }
                return _IAPProduct;
            }
        }
    }
    [Serializable]
    public class ArmorInformation
    {
        public int Coin;
        public int DiamondPrice;
        public int VideoView;
        public string IAP;
        public string Saled_IAP;

        public float IAPSale;

    }


    //Chest
    [Serializable]
    public class ChestItem
    {
        public int Coin;
        public float ArmorPercentage;

        public int DiamondPrice;
    }

    [Serializable]
    public class ShopDiamondInformation
    {
        public DiamondItem[] items;
    }

    [Serializable]
    public class DiamondItem
    {

        public int Diamond;
        public int FreeDiamond;
        public string IAP;
    }

}
