/*
 * Drives one shop entry for the catalog package at packageID. On enable it shows the title and
 * price and wires the buy button, or deactivates itself when the package can't be bought. A
 * successful purchase applies the package, refreshes every item counter and package view, invokes
 * onBought, plays a sound and logs an event; a failure only logs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopItemPackageController : MonoBehaviour
{
    public int packageID;
    public UnityEvent onBought;

    ShopItemPackagesPref.ItemPackageInfo package {
        get {
            return ShopItemPackagesPref.packages [packageID];
        }
    }

    void Awake ()
    {
    }

    void OnEnable ()
    {
        UpdateView ();
    }

    public void UpdateView ()
    {
        if (package.script.isAvailableToBuy ()) {
            transform.Find ("Title").GetComponentInChildren<Text> ().text = package.title;
            Transform content = transform.Find ("Content/Buy");
            content.GetComponentInChildren<Text> ().text = package.script.Price ();
           
            ButtonLurchController buyButton = content.GetComponentInChildren<ButtonLurchController> ();
            // A fresh UnityEvent per refresh keeps repeated UpdateView calls from stacking
            // clickedBuy listeners, but it also drops any listeners set elsewhere.
            buyButton.onClicked = new UnityEvent ();
            buyButton.onClicked.AddListener (clickedBuy);
        } else {
            gameObject.SetActive (false);
        }
    }

    public void clickedBuy()
    {
        System.Action<bool> onSuccess = delegate(bool isSuccess) {
            if (isSuccess) {
                package.script.buyPackage ();
                ItemNumberCountController[] objs = FindObjectsOfType<ItemNumberCountController> ();
                foreach (ItemNumberCountController obj in objs) {
                    obj.UpdateNumberCount ();
                }
                // This view is refreshed too, so a package that can no longer be bought hides
                // itself.
                ShopItemPackageController[] packages = FindObjectsOfType<ShopItemPackageController> ();
                foreach (ShopItemPackageController package in packages) {
                    package.UpdateView ();
                }
                onBought.Invoke ();
                ItemPanelController.UpdateUIAll ();
                ShopCoinController.ItemBuySound ();
                GlobalFunction.PushEvent ("Success Item " + packageID);
            } else {
                GlobalFunction.PushEvent ("Fail Item " + packageID);
            }
        };
        GlobalFunction.purchaseItemsPackage (packageID, onSuccess);
    }
}
