/*
 * Copies this RectTransform's scale, size and x/y position onto every listed canvas in each frame
 * in which this transform has changed, and switches back on any canvas that was turned off. Start
 * caches the canvases' RectTransforms, so the canvas array has to be filled before Start runs, and
 * later changes to it are not picked up.
 */
using UnityEngine;

public class CanvasWorldSpaceScaler : MonoBehaviour {
	public Canvas[] canvas;
	
	private RectTransform rectTransform;
	private RectTransform[] canvasRectTransform;
	
	void Start () {
		if(canvas == null) return;
		rectTransform = GetComponent<RectTransform>();
		
		canvasRectTransform = new RectTransform[canvas.Length];
		for (int i = 0; i < canvasRectTransform.Length; i++) {
			canvasRectTransform[i] = canvas[i].GetComponent<RectTransform>();
		}
	}
	
	void Update () {
		if(canvas == null) return;
		if(transform.hasChanged) {
			foreach (var t in canvasRectTransform) {
				updateDimension(t);
			}
			// The flag is cleared only after every canvas has been updated, so one change leads to
			// one sync pass.
			transform.hasChanged = false;
		}
	}
	
	private void updateDimension(RectTransform canvasRectTransform) {
		
		//ワールドスペースサイズ反映
		if (!isEqual(canvasRectTransform.localScale, rectTransform.localScale)) {
			canvasRectTransform.localScale = rectTransform.localScale;
		}

		//canvas rectサイズ反映
		//swが親よりも小さくなることを利用して、それを避けて大きなサイズを作る
		if (rectTransform.rect.width != canvasRectTransform.rect.width) {
			canvasRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransform.rect.width);
		}
		if (canvasRectTransform.rect.height != rectTransform.rect.height) {
			canvasRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectTransform.rect.height);
		}

		//座標反映
		if (!isEqual(canvasRectTransform.position, transform.position)) {
			// Only x and y are copied. Each canvas keeps its own z, which isEqual also ignores.
			canvasRectTransform.position = new Vector3(transform.position.x, transform.position.y, canvasRectTransform.position.z);
		}
		
		//初めて描かれるときに画像の重なり順がおかしくなるので、
		//一度非アクティブになったとき（親がアクティブ・非アクティブ含め）にこれを再度呼び出し重なり順をちゃんとする
		if (!canvasRectTransform.gameObject.activeSelf) {
			canvasRectTransform.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Exact comparison of x and y with no tolerance. z is never compared.
	/// </summary>
	private bool isEqual(Vector3 vec1, Vector3 vec2) {
		return vec1.x == vec2.x && vec1.y == vec2.y;
	}

}
