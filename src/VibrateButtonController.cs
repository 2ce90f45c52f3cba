using UnityEngine;
using UnityEngine.UI;

public class VibrateButtonController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        UpdateUI();
    }

    public void SetVibrate(bool Vibrate)
    {
        VibratePref.SetVibrate(Vibrate);
        UpdateUI();
    }

    public void UpdateUI()
    {
        Transform ON = transform.Find("ON");
        Transform OFF = transform.Find("OFF");
        bool IsVibrate = VibratePref.IsVibrate();
        ON.gameObject.SetActive(IsVibrate);
        OFF.gameObject.SetActive(!IsVibrate);
    }

    public static void Vibrate()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
            if (!VibratePref.IsVibrate())
                return;

            Vibration.Vibrate();
#endif
    }
}

public static class VibratePref
{
    public static bool IsVibrate()
    {
        return PlayerPrefs.GetInt(VibrateKey, 1) == 1;
    }

    public static void SetVibrate(bool Vibrate)
    {
        PlayerPrefs.SetInt(VibrateKey, Vibrate ? 1 : 0);
        PlayerPrefs.Save();
    }

    private static string VibrateKey = "Vibrate";
}
