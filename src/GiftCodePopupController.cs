/*
 * Popup for redeeming a gift code: the entered text goes to GlobalFunction.RequestGiftCode, and
 * the result either closes the popup or clears the field for another try.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCodePopupController : MonoBehaviour
{
    public InputField Text;
    public Popup popup;
    bool requesting = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void RedeemButton()
    {
        // requesting stays true until the callback runs.
        requesting = true;
        GlobalFunction.RequestGiftCode(Text.text, (success) => {
            requesting = false;
            if (success)
            popup.hide();
            else
            Text.text = "";

        });
    }
    public static GiftCodePopupController ShowPopup()
    {
        return UniGOFunc.InstantiatePopupAdsSize<GiftCodePopupController>("Gift Code");
    }
}
