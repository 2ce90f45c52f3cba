using UnityEngine;

/// <summary>
/// Each start counts toward the offer of an armor the player has enough coins for.
/// </summary>
public class BuyArmorNotificationShow : MonoBehaviour
{
    void Start()
    {
        BuyArmorNotificationController.ShowEnoughCoinNotification();
    }
}
