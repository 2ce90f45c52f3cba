/*
 * Removes itself once ads are removed; a click creates the remove-ads popup on first use and shows
 * it again while it still exists.
 */
using UnityEngine;

public class RemoveAdsButtonController : MonoBehaviour
{
    RemoveAdsPopupController Popup;
   
    void Awake()
    {
        if (RemoveAdsPref.IsAdRemoved())
            Destroy(gameObject);
    }
   
    public void ButtonClicked()
    {
        if (Popup == null)
            Popup = RemoveAdsPopupController.ShowPopup();
        
        Popup.Popup.show();
    }
}
