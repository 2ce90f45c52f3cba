/*
 * Sizes and positions this RectTransform after another one, the follow target. Awake attaches a
 * dimension listener to the target. Each time the target resizes, the listener copies or grows
 * this rect's width and height, and it can snap the position on the changed axes. Update can also
 * pin the position to the target every frame.
 */
using System;
using UnityEngine;

public class RectTransformCloneSize : MonoBehaviour
{
	private RectTransform _rectTransform;
	public RectTransform follow;
	public bool FitWidth = true;
	public bool FitHeight = true;
	public bool applyPositon = true;
	public Boolean smaller;
	public bool alwaysFocusPosition;

	public RectTransform rectTransform
	{
		get
		{
			if(_rectTransform == null)
			{
				_rectTransform = GetComponent<RectTransform> ();
			}
			return _rectTransform;
		}
	}

	// Use this for initialization
	void Awake ()
	{
		// follow must be assigned before Awake runs, because the listener component is added to it
		// here.
		follow.gameObject.AddComponent<RectTransformDimensionsCallback>().onDimensionChanged = delegate(RectTransform followRect) {
			Boolean changeWidth = false;
			Boolean changeHeight = false;

			// With smaller set, the size is copied even when that shrinks this rect, and both axes
			// count as changed for positioning.
			if (smaller) {
				if (FitWidth) {
					rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, followRect.rect.width);
				}

				if (FitHeight) {
					rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, followRect.rect.height);
				}

				changeWidth = true;
				changeHeight = true;
			}
			else {
				// Otherwise the rect only grows. A width of 100 against a target width of 150
				// becomes 150, while 200 stays 200 and leaves the x position alone.
				if (FitWidth) {
					if (rectTransform.rect.width < followRect.rect.width) {
						rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, Mathf.Max (rectTransform.rect.width, followRect.rect.width));
						changeWidth = true;
					}
				}

				if (FitHeight) {
					if (rectTransform.rect.height < followRect.rect.height) {
						rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, Mathf.Max (rectTransform.rect.height, followRect.rect.height));
						changeHeight = true;
					}
				}
			}

			if (applyPositon)
			{
				Vector3 newPosition = new Vector3(rectTransform.position.x, rectTransform.position.y, rectTransform.position.z);
				if (FitWidth && changeWidth) {
					newPosition.x = followRect.position.x;
				}
				if (FitHeight && changeHeight) {
					newPosition.y = followRect.position.y;
				}
				rectTransform.position = newPosition;
			}
		};
	}

	void Update()
    {

        if (applyPositon && alwaysFocusPosition)
        {
            rectTransform.position = follow.position;
        }
    }
}
