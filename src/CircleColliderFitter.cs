/*
 * Fits a CircleCollider2D to this RectTransform on Awake and on each rect size change, adding the
 * collider if it is missing.
 */
using UnityEngine;

//円形形状のコライダを、親要素の矩形にフィットする
public class CircleColliderFitter : MonoBehaviour {
	private CircleCollider2D circleCollider;
	private RectTransform rectTransform;
	
	void Awake () {
		circleCollider = GetComponent<CircleCollider2D>();
		if (circleCollider == null) circleCollider = gameObject.AddComponent<CircleCollider2D>();
		rectTransform = GetComponent<RectTransform>();
		updateSize();
	}

	void OnRectTransformDimensionsChange() {
		updateSize();
	}
	
	void updateSize() {
		if(circleCollider == null || rectTransform == null) return;
		circleCollider.offset = rectTransform.rect.center;
		// Half the shorter side keeps the circle inside the rect. A 100x60 rect gives a radius of
		// 30.
		circleCollider.radius = Mathf.Min(rectTransform.rect.width, rectTransform.rect.height) / 2;
	}

}
