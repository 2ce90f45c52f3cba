/*
 * Toggles whether sound is on, saves the choice, and swaps the button sprite to match. The setting
 * takes effect by setting the global AudioListener volume to 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButtonController : MonoBehaviour
{
    
    public Sprite soundOn;
    public Sprite soundOff;
    
    private Image buttonImage;
    
    void Awake(){
        buttonImage = GetComponent<Image>();
        GetComponent<Button>().onClick.AddListener(clicked);
        updateUI();
    }

    private void clicked()
    {
        enableSound(!isSoundEnable());
        updateUI();
    }

    private void updateUI()
    {
        buttonImage.sprite = isSoundEnable() ? soundOn : soundOff;
    }
    
    private static string soundKey="sound";
    public static void enableSound(bool enable){
        PlayerPrefs.SetInt(soundKey,enable?1:0);
        PlayerPrefs.Save();

        _enableAudio(enable);
    }
    
    /// <summary>
    /// An unset key counts as enabled. Reading the setting also applies the volume, so callers can
    /// use this call at startup to restore the saved setting.
    /// </summary>
    public static bool isSoundEnable(){
        bool enable= PlayerPrefs.GetInt(soundKey,1)==1;
        _enableAudio(enable);
        return enable;
    }
    
    private static void _enableAudio(bool enable){
        AudioListener.volume=(enable?1:0);
    }
}
