/*
 * Test-build-only singleton that reads keyboard shortcuts: A toggles the shared UI-visibility flag
 * and refreshes every UI, and S flips the blood type between 0 and 1. Outside test mode, and for
 * any duplicate instance, the component removes itself.
 */
using UnityEngine;

public class TestVersionManager : MonoBehaviour
{
    public static TestVersionManager i;

    void Awake()
    {
        if (!GamePref.isTest)
        {
            // Only this component is destroyed, not its GameObject; the return keeps the discarded
            // instance from being stored in i.
            Destroy(this);
            return;
        }

        if (i == null)
        {
            i = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            UIHideController.isShowUI.value = !UIHideController.isShowUI.value;
            UIHideController.UpdateUIAll();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            if (BloodTestSwitchController.BloodType.value == 0)
            {
                // Any value other than 0 is reset to 0, so pressing S cycles the value between 0
                // and 1.
                BloodTestSwitchController.BloodType.value = 1;

            }
            else
            {
                BloodTestSwitchController.BloodType.value = 0;

            }
        }
    }
}
