/*
 * Whenever this RectTransform's size changes, sets the parent's size to zero relative to its
 * anchors on each enabled axis.
 */
using UnityEngine;

public class ParentSizeUpdate : MonoBehaviour {

	RectTransform parentRectTransform;
	public bool horizontal = true;
	public bool vertical = true;
	// Use this for initialization
	void Start () {
		parentRectTransform = transform.parent.GetComponent<RectTransform> ();
	}

	
	void OnRectTransformDimensionsChange () {
		// Changes that arrive before Start has cached the parent are ignored.
		if(parentRectTransform == null){
			return;
		}
		
		if (horizontal) {
			parentRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, 0);
		}

		if (vertical) {
			parentRectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, 0);
		}
	}

}
