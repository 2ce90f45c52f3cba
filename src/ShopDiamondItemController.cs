/*
 * Shows one diamond pack from the cached price list, chosen by ItemID, and grants its diamonds
 * once the purchase succeeds.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShopDiamondItemController : MonoBehaviour
{
    public int ItemID;
    public Text DiamondNumber;
    public Text FreeDiamondNumber;
    public Text Price;

    void Start()
    {
    }

    /// <summary>
    /// Reads the cached price list by ItemID. When no price JSON is cached, the built-in list is
    /// used.
    /// </summary>
    void OnEnable()
    {
        var diamondItemInfo = ShopDiamondPref.diamonds.items[ItemID];
        
        DiamondNumber.text = diamondItemInfo.Diamond + " " + GameLanguage.getText("ShopDiamondItemName");
        FreeDiamondNumber.text = string.Format(GameLanguage.getText("ShopDiamondFreeDiamond"), diamondItemInfo.FreeDiamond);
        // IAP is shown as it is stored, followed by " $".
        Price.text = diamondItemInfo.IAP + " $";
    }

    public void ButtonClick()
    {
        var info = ShopDiamondPref.diamonds.items[ItemID];

        GlobalFunction.purchaseDiamond(info, (success) =>
        {
            if (success)
            {
                // Both parts are granted: the 200-diamond pack credits 200 + 20 = 220.
                GamePref.addDiamond(info.Diamond + info.FreeDiamond);
                DiamondController.UpdateUIAll(0, 0.6f);
                    
                // Needs a ShopCoinController on this object or a parent to play the purchase
                // sound.
                GetComponentInParent<ShopCoinController>().BuyCoinSound();
            }
        });
    }
}
