using UnityEngine;

/// <summary>
/// Sits on a Canvas and hides it while isShowUI is off (the test build's key toggles it). The
/// Canvas is disabled rather than its objects deactivated, so what each one shows is kept.
/// </summary>
public class UIHideController : MonoBehaviour
{
    public static GameBooleanPreference isShowUI = new GameBooleanPreference("ShowUI", true);

    void Start()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        GetComponent<Canvas>().enabled = isShowUI.value;
    }

    public static void UpdateUIAll()
    {
        foreach (UIHideController controller in FindObjectsOfType<UIHideController>())
        {
            controller.UpdateUI();
        }
    }
}
