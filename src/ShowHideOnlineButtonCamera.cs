/*
 * Hides the online-button camera while this object is enabled and shows it again when disabled,
 * using OnlineButtonCameraController's counter.
 */
using UnityEngine;

public class ShowHideOnlineButtonCamera : MonoBehaviour {
    void Start () {
        
    }

    void OnEnable()
    {
        OnlineButtonCameraController.Show(false);
    }

    void OnDisable()
    {
        OnlineButtonCameraController.Show(true);
    }
}
