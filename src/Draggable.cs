/*
 * While the mouse drags this object's collider, moves the object to the cursor's world position
 * under the main camera.
 */
using UnityEngine;

public class Draggable : MonoBehaviour {
	void Start() {
	}

	// Update is called once per frame
	void Update() {
	}
	
	void OnMouseDown() {
		if (enabled) {
		}
	}
	
	void OnMouseDrag() {
		if (!enabled) return;
		Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Assigning a Vector2 sets z to 0.
		transform.position = pos;
	}
	
	void OnMouseUp() {
		if (enabled) {
		}
	}
}
