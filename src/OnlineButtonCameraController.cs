/*
 * Keeps one static counter shared by every caller, and the found camera is active only while that
 * counter is zero, so each Show(false) must be paired with a Show(true).
 */
using UnityEngine;

public class OnlineButtonCameraController : MonoBehaviour {
    static int count = 0;
    public static new Camera camera;
	// Use this for initialization
	void Awake () {
        camera = GetComponentInChildren<Camera>();
        // The counter is static, so a hide request made before this Awake still applies.
        camera.gameObject.SetActive(count == 0);
	}

    public static void Show(bool show)
    {
        count += show ? 1 : -1;
        if (camera != null)
            camera.gameObject.SetActive(count == 0);
    }
}
