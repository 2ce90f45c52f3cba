/*
 * Keeps a BoxCollider2D matching this object's RectTransform: Awake finds or adds the collider,
 * and each rect size change recomputes its offset and size.
 */
using UnityEngine;

//矩形形状のコライダを、親要素の矩形にフィットする
public class BoxColliderFitter : MonoBehaviour {
	private BoxCollider2D boxCollider;
	private RectTransform rectTransform;
	
	void Awake () {
		boxCollider = GetComponent<BoxCollider2D>();
		if (boxCollider == null) boxCollider = gameObject.AddComponent<BoxCollider2D>();
		rectTransform = GetComponent<RectTransform>();
		updateSize();
	}

	void OnRectTransformDimensionsChange() {
		updateSize();
	}
	
	void updateSize() {
		if(boxCollider == null || rectTransform == null) return;
		// The rect centre is measured from the pivot, so a 100x50 rect with pivot 0,0 gives offset
		// 50,25.
		boxCollider.offset = rectTransform.rect.center;
		boxCollider.size = rectTransform.rect.size;
	}

}
