using System.Collections;
using UnityEngine;

//2017/12/14 : もともとは、Unityエディタで実PrefabをOrigin下にddしたらJsonにし、エディタ or 実行開始時にPrefabをセットしてそれ以外のpos, rot, parentを削除していた
//2017/12/15 : クラスが増え保守性が減ったので、ただのdestroy, prefabセットに変更
public class ActualizationChildPrefabs : MonoBehaviour {

	public bool isActualizable;
	
	void Start() {
	}

	//実Prefabに変換
	private void OnValidate() {
	// OnValidate runs on inspector edits, so this placement happens at edit time only.
	if(!Application.isEditor) return;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			var updatePrefab = child.GetComponent<UpdatePrefab>();
			
			if (updatePrefab != null) {
				
				//実化
				if (isActualizable) {
					Transform prefab = updatePrefab.getPrefab();
					// Skipped when the child already has children, so repeated validation does not
					// stack copies.
					if (prefab != null && child.childCount == 0) {
						genPrefab(child, prefab);
					}
					
				//削除
				}else {
					// Unticking isActualizable removes the generated objects under every
					// UpdatePrefab child.
					clearChild(child);
				}
			}
		}
	}
	
	//prefabを子にinstantiate
	private void genPrefab(Transform parent, Transform prefab) {
		
		// The placeholder child is both the parent of the copy and the reference for its
		// placement.
		Transform origin = parent;
		
		//生成
		Transform childTransform = Instantiate(prefab, parent, false);
		childTransform.position = origin.position;
		childTransform.rotation = origin.rotation;
		
		//エディタトで動かされないように、componentを消す
		var components = childTransform.GetComponents<UpdatePrefab>();
		foreach (var comp in components) {
			// The copy's own UpdatePrefab components are removed so it is not processed as a
			// placeholder itself. In edit mode Destroy is not allowed, so they go once validation
			// is over.
#if UNITY_EDITOR
			if (!Application.isPlaying) {
				UnityEditor.EditorApplication.delayCall += () => DestroyImmediate(comp);
				continue;
			}
#endif
			Destroy(comp);
		}
	
		//[U] prefab名_オブジェクト名
		childTransform.name = "[U] " + prefab.name + "_" + name;
		
		//基本的に1, 1, 1
		childTransform.localScale = new Vector3(1, 1, 1);
		
		//生成したオブジェクトをOriginの番号に
		childTransform.SetSiblingIndex(origin.GetSiblingIndex());

		//座標はOriginのヒエラルキーに倣う
		var originRect = origin.GetComponent<RectTransform>();
		var parentRect = origin.parent.GetComponent<RectTransform>();
		var childRect = childTransform.GetComponent<RectTransform>();
		if (originRect != null) {
			
			//originからのコピー
			Rect rect = childRect.rect;
			childRect.anchorMin = originRect.anchorMin;
			childRect.anchorMax = originRect.anchorMax;
			// Size is reapplied after the anchors change so the prefab keeps its own width and
			// height.
			childRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rect.width);
			childRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.height);
			
			//originのpos
			childRect.position = origin.position;
		
			//親との位置差を作る
			Vector2 pos = originRect.position;
			Vector2 pivotOrigin = originRect.pivot;
			Vector2 pivotChild = childRect.pivot;
			Vector2 pivotPosDiff = pivotChild - pivotOrigin;
			// Offsets by the pivot difference times the size; pivots 0.5 versus 0 on a width of
			// 100 shift x by 50.
			Vector2 pivotRidePos = new Vector2(pivotPosDiff.x * childRect.rect.width * childRect.localScale.x,
			                                   pivotPosDiff.y * childRect.rect.height * childRect.localScale.y);

			//適用
			childRect.localPosition = new Vector2(childRect.localPosition.x + pivotRidePos.x,
			                                      childRect.localPosition.y + pivotRidePos.y);
		}
	}
	
	//子オブジェクトの削除
	private void clearChild(Transform trans) {
		// Removal is deferred because objects cannot be destroyed immediately from within
		// OnValidate: by a coroutine in play mode, and once validation is over in edit mode, where
		// coroutines do not advance.
		for (int j = 0; j < trans.childCount; j++) {
#if UNITY_EDITOR
			if (!Application.isPlaying) {
				GameObject child = trans.GetChild(j).gameObject;
				UnityEditor.EditorApplication.delayCall += () => DestroyImmediate(child);
				continue;
			}
#endif
			StartCoroutine(Start(0.2f, trans.GetChild(j).gameObject));
		}
	}
	
	//子削除のコルーチン
	IEnumerator Start(float delay, GameObject gameobject) {
		yield return new WaitForSeconds(delay);
		DestroyImmediate(gameobject);
	}
	
}
