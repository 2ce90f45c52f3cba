/*
 * Toggles sound with two buttons: ON is visible while sound is enabled and clicking it disables
 * sound, and OFF does the reverse. Start syncs the buttons from SoundButtonController's current
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMusicButton : MonoBehaviour {

    Button musicOnButton, musicOffButton;

	// Use this for initialization
	void Start () {
        musicOnButton = transform.Find("ON").GetComponentInChildren<Button>();
        musicOffButton = transform.Find("OFF").GetComponentInChildren<Button>();

        musicOnButton.onClick.AddListener(() => { enableSound(false); });
        musicOffButton.onClick.AddListener(() => { enableSound(true); });

        enableSound(SoundButtonController.isSoundEnable());
	}

    void enableSound(bool enable)
    {
        musicOnButton.gameObject.SetActive(enable);
        musicOffButton.gameObject.SetActive(!enable);
        // Passes the value to SoundButtonController as well as updating which button is shown.
        SoundButtonController.enableSound(enable);
    }
}
