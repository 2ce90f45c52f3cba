/*
 * Raises onTouchDown when the primary mouse button or touch goes down inside this RectTransform,
 * and onClicked when it is released inside. Hit tests map the pointer through Camera.main into
 * local space.
 */
using UnityEngine;
using UnityEngine.Events;

public class RectTransformTouch : MonoBehaviour
{
    private RectTransform rectTransform;
    public UnityEvent onTouchDown;
    public UnityEvent onClicked;
    private bool inTouchDown = false;
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        if (rectTransform == null)
        {
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (rectTransform.rect.Contains(transform.InverseTransformPoint(worldPoint)))
            {
                onTouchDown.Invoke();
            }
            // Set even when the press lands outside the rect, so a later release inside still
            // counts as a click.
            inTouchDown = true;
        }
        if (Input.GetMouseButtonUp(0) && inTouchDown)
        {
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (rectTransform.rect.Contains(transform.InverseTransformPoint(worldPoint)))
            {
                onClicked.Invoke();
            }
            inTouchDown = false;
        }
    }
}
