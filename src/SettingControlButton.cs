/*
 * Handles a two-button handedness setting. Only the button for the current setting is shown, and
 * clicking it saves the opposite setting. hasChanged is cleared after the initial sync in Start,
 * so OnDisable reloads the scene only when resetScene is set and the user clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingControlButton : MonoBehaviour {

    public bool resetScene;
    Button leftHand, rightHand;
    bool hasChanged;

	// Use this for initialization
	void Start () {
        leftHand = transform.Find("HandLeft").GetComponentInChildren<Button>();
        rightHand = transform.Find("HandRight").GetComponentInChildren<Button>();

        // The HandLeft button is visible while left-handed, so clicking it switches to
        // right-handed.
        leftHand.onClick.AddListener(() => { setLeftHand(false); });
        rightHand.onClick.AddListener(() => { setLeftHand(true); });

        setLeftHand(GamePref.isLeftHand());
        // Cleared here because the setLeftHand call just above sets it.
        hasChanged = false;
	}

    public void setLeftHand(bool isLeftHand) {
        GamePref.setLeftHand(isLeftHand);
        leftHand.gameObject.SetActive(isLeftHand);
        rightHand.gameObject.SetActive(!isLeftHand);
        hasChanged = true;
    }

    void OnDisable()
    {
        if (resetScene && hasChanged)
            GameSceneManager.resetCurrentScene();
    }
}
