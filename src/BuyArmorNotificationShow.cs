using UnityEngine;

/// <summary>
/// Component with an empty Start.
/// </summary>
public class BuyArmorNotificationShow : MonoBehaviour
{
    void Start()
    {

    }
}
