using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the gift-code popup when pressed.
/// </summary>
public class GiftCodeButtonController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void ButtonClicked()
    {
        GiftCodePopupController.ShowPopup();
    }
}
