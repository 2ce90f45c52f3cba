using UnityEngine;

//円形形状のコライダを、親要素の矩形にフィットする
public class CircleColliderFitter : MonoBehaviour {
	/// <summary>
	/// Despite its name, this field holds a CircleCollider2D.
	/// </summary>
	private CircleCollider2D boxCollider;
	private RectTransform rectTransform;
	
	void Awake () {
		boxCollider = GetComponent<CircleCollider2D>();
		if (boxCollider == null) boxCollider = gameObject.AddComponent<CircleCollider2D>();
		rectTransform = GetComponent<RectTransform>();
		updateSize();
	}

	void OnRectTransformDimensionsChange() {
		updateSize();
	}
	
	void updateSize() {
		if(boxCollider == null || rectTransform == null) return;
		boxCollider.offset = rectTransform.rect.center;
		// The radius is half the shorter side, so the circle fits inside the rect.
		boxCollider.radius = Mathf.Min(rectTransform.rect.width, rectTransform.rect.height) / 2;
	}

}
