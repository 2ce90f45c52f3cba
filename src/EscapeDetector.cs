/*
 * Lets only one active detector respond to Escape. Each enabled instance joins a shared static
 * list sorted by invokeOrder, and when Escape is pressed only the last entry, the one with the
 * highest order, invokes onEscape.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

//・複数のEscapeDetectorコンポーネントは、アタッチされたオブジェクトがアクティブになったきり替わっていくが
//最末端かつアクティブなEscapeのみが
public class EscapeDetector : MonoBehaviour {
	
	//順序．大きい順に呼ばれる
	public int invokeOrder;

	//escキー
	public UnityEvent onEscape = new UnityEvent();
	
	void Start(){}

	//リストに追加・通知
	void OnEnable() {
		escapers.Add(this);
		
		//orderをソート
		escapers = escapers.OrderBy(ed => ed.invokeOrder).ToList();
	}

	//リストから削除・通知
	void OnDisable() {
		escapers.Remove(this);
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			//最後に追加されたものがエスケープ可能
			if (escapers[escapers.Count - 1] == this) {
				onEscape.Invoke();
			}
		}
	}

	void OnDestroy() {
		escapers.Remove(this);
	}
	
	public static List<EscapeDetector> escapers = new List<EscapeDetector>();
	
}
