/*
 * Destroys the restore button once a restore is recorded, checking on each enable and whenever
 * UpdateUIAll is called.
 */
using UnityEngine;

public class RestorePurchaseButtonController : MonoBehaviour
{
    void Start()
    {
    }

    private void OnEnable()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        if (RestorePurchasePref.isRestoredPurchase())
        {
            Destroy(gameObject);
        }
    }
    
    public void ButtonClicked()
    {
        GlobalFunction.RestorePurchase();
    }

    /// <summary>
    /// Called by setPurchaseRestored so buttons already on screen disappear immediately.
    /// </summary>
    public static void UpdateUIAll()
    {
        foreach (RestorePurchaseButtonController RestoreBtnController in
            FindObjectsOfType<RestorePurchaseButtonController>())
        {
            RestoreBtnController.UpdateUI();
        }
    }
}
