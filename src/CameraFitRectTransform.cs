/*
 * Fits a camera to the world area covered by a RectTransform by setting its viewport rect, its
 * orthographic size and its position. UpdateRect runs once in Start and again from Update whenever
 * this object has moved more than one world unit since the last refit. The screen size is measured
 * through Camera.main, but the results are written to the Camera field.
 */
using UnityEngine;

public class CameraFitRectTransform : MonoBehaviour {
    public RectTransform RectTransform;
    public Camera Camera;
    public bool Validate;
    Vector3 LastPosition = Vector3.zero;

    void Start()
    {
        UpdateRect();
    }

    void OnValidate()
    {
    }

    void Update()
    {
        // LastPosition starts at zero, so the first Update refits again if the object is more than
        // one unit from the origin.
        if ((transform.position - LastPosition).magnitude > 1)
        {
            UpdateRect();
            LastPosition = transform.position;
        }
    }

    void UpdateRect()
    {
        Rect viewportRect = Camera.rect;
        Vector2 rectSize = RectTransform.TransformVector(RectTransform.rect.size);

        Vector2 screenBottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, RectTransform.position.z));
        Vector2 screenTopRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, RectTransform.position.z));
        Vector2 screenSize = screenTopRight - screenBottomLeft;

        Vector2 rectTransformBottomLeft = RectTransform.TransformPoint(RectTransform.rect.min);
        viewportRect.size = new Vector2(rectSize.x / screenSize.x, rectSize.y / screenSize.y);
        // Treats the world origin as the screen centre: on a screen 10 units wide, a rect with its
        // left edge at -2 gets x = (-2 + 5) / 10 = 0.3.
        viewportRect.position = new Vector2((rectTransformBottomLeft.x + screenSize.x / 2) / screenSize.x, (rectTransformBottomLeft.y + screenSize.y / 2) / screenSize.y);
        // Orthographic size is half the visible height, so the camera shows the rect's full
        // height.
        Camera.orthographicSize = rectSize.y / 2;

        Camera.rect = viewportRect;
        Vector3 position = RectTransform.TransformPoint(RectTransform.rect.center);
        position.z = Camera.transform.position.z;
        Camera.transform.position = position;
    }
}
