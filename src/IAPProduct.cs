/*
 * Describes one store product and routes the store's asynchronous purchase result back to the
 * caller who started it. buy stores the caller's callback, then asks IAP to start the purchase; an
 * immediate refusal answers false at once, otherwise PurchaseSuccess or PurchaseFail answers later
 * and resets the stored callback. Only one pending callback is kept per product, so a second buy
 * before the first finishes replaces it. IAPProductList builds the product array once from coin
 * packs, item packages, diamond packs, paid armors and two fixed products, and finds products by
 * ID ignoring case.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class IAPProduct
{
    public string productID;
    public ProductType type;
    public IAPOverrideIDs overrideIDs;
    private IDs _subIDs = null;
    public IDs subIDs
    {
        get
        {
            // Per-store IDs are built once, mapping each override ID to its store; null makes
            // registration use productID alone.
            if (overrideIDs == null || overrideIDs.ids == null || overrideIDs.ids.Length == 0)
            {
                return null;
            }

            if (_subIDs == null)
            {
                _subIDs = new IDs();
                foreach (var id in overrideIDs.ids)
                {
                    _subIDs.Add(id.ID, new string[] { id.store });
                }
            }

            return _subIDs;
        }
    }



    private Action<bool> tempOnCompleted = (success) => { };
    public Action OnSuccess = () => { };

    public void buy(Action<bool> onCompleted)
    {
        tempOnCompleted = onCompleted;
        IAP.buy(this, (bool processing) =>
        {
            if (!processing) onCompleted(false);
        });
    }

    public void PurchaseSuccess()
    {
        // OnSuccess grants the goods before the caller's callback sees true, and the reset that
        // follows keeps a later store event from calling it again.
        OnSuccess();
        tempOnCompleted(true);
        tempOnCompleted = (success) => { };
    }

    public void PurchaseFail()
    {
        tempOnCompleted(false);
        tempOnCompleted = (success) => { };
    }

    [Serializable]
    public class IAPOverrideIDs
    {
        public IAPOverrideID[] ids;
    }

    [Serializable]
    public class IAPOverrideID
    {
        public string ID;
        public string store;
    }
}



public static class IAPProductList
{
    private static IAPProduct[] _products;
    public static IAPProduct[] products
    {
        get
        {
            if (_products == null)
            {
                System.Collections.Generic.List<IAPProduct> products = new System.Collections.Generic.List<IAPProduct>();
                for (int i = 0; i < ShopCoinPref.coinsInformation.items.Length; i++)
                {
                    // index copies i so each closure keeps its own position; capturing i itself
                    // would leave every closure with the final loop value.
                    int index = i;
                    products.Add(new IAPProduct()
                    {
                        productID = ShopCoinPref.coinsInformation.items[index].ProductID,
                        OnSuccess = () =>
                        {
                            ShopCoinPref.coinsInformation.items[index].OnBuySuccess();
                        },
                        type = ProductType.Consumable
                    });
                }

                for (int i = 0; i < ShopItemPackagesPref.packages.Length; i++)
                {
                    int index = i;
                    products.Add(new IAPProduct()
                    {
                        productID = ShopItemPackagesPref.packages[index].ProductID,
                        OnSuccess = () =>
                        {
                            ShopItemPackagesPref.packages[index].OnBuySuccess();
                        },
                        type = ProductType.Consumable
                    });
                }
                // Diamond products are named by position from 1, e.g. the third pack becomes
                // arrowmaster.diamond3. They have no OnSuccess of their own, so only the buyer's
                // callback acts on them.
                for (int i = 0; i < ShopDiamondPref.diamonds.items.Length; i++)
                {
                    products.Add(new IAPProduct()
                    {
                        productID = "arrowmaster.diamond" + (i + 1),
                        type = ProductType.Consumable
                    });
                }

                foreach (var armor in ShopArmorList.armors)
                {
                    // Armors whose IAP string is exactly 0.00 aren't sold through the store.
                    if (armor.IAP == "0.00")
                        continue;
                    products.Add(new IAPProduct()
                    {
                        productID = "arrowmaster." + armor.ID,
                        type = ProductType.NonConsumable
                    });
                }

                products.Add(new IAPProduct()
                {
                    productID = "arrowmaster.removeads",
                    type = ProductType.NonConsumable
                });

                // Bought once from the save-me menu; from then on every first death revives at once.
                products.Add(new IAPProduct()
                {
                    productID = "arrowmaster.diamondrevive",
                    OnSuccess = () =>
                    {
                        GamePref.isDiamondRevive.value = true;
                    },
                    type = ProductType.Consumable
                });
                // Cached after the first build, so shop data changed later adds no products.
                _products = products.ToArray();

            }

            return _products;
        }
    }

    public static IAPProduct GetProductByName(string name)
    {

        // Matched ignoring case, unlike the exact match IAP uses for store events.
        return FuncHingeJoints.Find(products, prod => prod.productID.Equals(name, StringComparison.OrdinalIgnoreCase));

    }
}
