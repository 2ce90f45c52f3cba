/*
 * A sale button that destroys itself on enable when neither a sale popup nor an armor sale
 * notification is available; clicks show whichever exists, alternating between the two when both
 * do.
 */
using UnityEngine;
using UnityEngine.UI;

public class TodaySaleButtonController : MonoBehaviour
{

    void Awake ()
    {

    }

    void OnEnable()
    {
        if( !SalePopupController.isHasSale()
            && !BuyArmorNotificationController.isSaleNotification())
        {
            Destroy( gameObject);
        }    
    }

    /// <summary>
    /// Static, so all instances share it, and it grows on every click even when nothing is shown.
    /// </summary>
    static int count = 0;

    public void buttonClicked()
    {
        bool saleNotifExist = SalePopupController.isHasSale ();
        bool saleArmorNotifExist = BuyArmorNotificationController.isSaleNotification ();
        if (saleNotifExist && saleArmorNotifExist) {
            if (count % 2 == 0) {
                SalePopupController.showSalePopup ();
            } else {
                BuyArmorNotificationController.ShowSaleNotification ();
            }
        } else {
            if (saleNotifExist) {
                SalePopupController.showSalePopup ();
            } else if (saleArmorNotifExist) {
                BuyArmorNotificationController.ShowSaleNotification ();
            }
        }
        count++;
    }
}
