/*
 * Calls IAP.init once per run, from the first Awake, guarded by a static flag.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPInitialize : MonoBehaviour
{
    static bool initialized = false;

    private void Awake()
    {
        if (!initialized)
        {
            initialized = true;
            IAP.init();
        }
    }
}
