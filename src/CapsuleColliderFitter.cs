/*
 * Fits a CapsuleCollider2D to this RectTransform on Awake and on each rect size change. Its
 * direction comes from the axis setting, or for Auto from whichever side of the rect is longer.
 */
using UnityEngine;

public class CapsuleColliderFitter : MonoBehaviour {
	private CapsuleCollider2D capsuleCollider;
	private RectTransform rectTransform;
	
	public Axis axis = Axis.Auto;

	public enum Axis {
		Auto,		//横縦を自動判定し向きを決める
		Horizontal, //横固定
		Vertical,	//縦固定
	}
	
	void Awake () {
		capsuleCollider = GetComponent<CapsuleCollider2D>();
		if (capsuleCollider == null) capsuleCollider = gameObject.AddComponent<CapsuleCollider2D>();
		rectTransform = GetComponent<RectTransform>();
		updateSize();
	}

	void OnRectTransformDimensionsChange() {
		updateSize();
	}
	
	void updateSize() {
		if(capsuleCollider == null || rectTransform == null) return;
		capsuleCollider.offset = rectTransform.rect.center;
		
		//size.xないしsize.y方向に伸びる
		//size.y, size.xは直径（capule)
		//+size.yはcapsuleの丸部分の直径（radius）を考慮して長さを決める
		bool overXDiameter = rectTransform.rect.size.x > rectTransform.rect.size.y;
		// && binds before ||, so this reads (Auto and wider than tall) or Horizontal. A square
		// rect under Auto therefore becomes vertical.
		bool isHorizontal = axis == Axis.Auto && overXDiameter || axis == Axis.Horizontal; 

		//カプセルの大きい方を長辺に指定
		if (isHorizontal) {
			// The long side is extended by the short side. A 200x50 rect gives a horizontal
			// capsule of 250x50.
			capsuleCollider.size = new Vector2(rectTransform.rect.size.x + rectTransform.rect.size.y, 
			                                   rectTransform.rect.size.y);
			capsuleCollider.direction = CapsuleDirection2D.Horizontal;
		}else {
			capsuleCollider.size = new Vector2(rectTransform.rect.size.x, 
			                                   rectTransform.rect.size.y + rectTransform.rect.size.x);
			capsuleCollider.direction = CapsuleDirection2D.Vertical;
		}
	}

}
