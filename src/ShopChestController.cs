using UnityEngine;

/// <summary>
/// This component has no behaviour.
/// </summary>
public class ShopChestController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
