/*
 * Each frame, moves this RectTransform to the destination's world position and copies its width
 * and height. Nothing happens while destination is unset or before Start caches the component.
 */
using UnityEngine;

public class RectransformFollowRectTransform : MonoBehaviour {

	public RectTransform destination;
	RectTransform rectTransform;
	// Use this for initialization
	void Start () {
		rectTransform = GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (destination != null && rectTransform != null)
		{
			rectTransform.position = destination.position;
			rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, destination.rect.width);
			rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, destination.rect.height);

		}
	}
}
