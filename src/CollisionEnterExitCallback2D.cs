/*
 * Same filtered collision events as CollisionCallback2D, but without the stay event, so nothing
 * fires on every step while contact lasts.
 */
using UnityEngine;
using UnityEngine.Events;

//衝突したときのコールバック（Enter, Exit）
public class CollisionEnterExitCallback2D : ColliderCallbackInterface {
	[System.Serializable]
	public class CollisionEvent2D : UnityEvent<GameObject, Collision2D> {
	}

	public CollisionEvent2D onCollisionEnter = new CollisionEvent2D();
	public CollisionEvent2D onCollisionExit = new CollisionEvent2D();


	void OnCollisionEnter2D(Collision2D coll) {

		// Enter and exit are filtered separately. If the filters change between the two, only one
		// of them may be reported.
		if(ComponentCallbackFunction.isInvokable(this, coll.collider)) {
			onCollisionEnter.Invoke(gameObject, coll);
		}
	}
	void OnCollisionExit2D(Collision2D coll) {

		if(ComponentCallbackFunction.isInvokable(this, coll.collider)) {
			onCollisionExit.Invoke(gameObject, coll);
		}
	}

}
