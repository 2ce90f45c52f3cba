/*
 * Raises inspector-bound events for 2D collision enter, stay and exit, passing this GameObject and
 * the collision. Each event fires only if ComponentCallbackFunction.isInvokable accepts the other
 * collider under the inherited filters.
 */
using UnityEngine;
using UnityEngine.Events;

//衝突したときのコールバック（Enter, Stay, Exit）
public class CollisionCallback2D : ColliderCallbackInterface {
	/// <summary>
	/// A Serializable subclass of the generic UnityEvent lets these events appear in the inspector.
	/// </summary>
	[System.Serializable]
	public class CollisionEvent2D : UnityEvent<GameObject, Collision2D> {
	}

	public CollisionEvent2D onCollisionEnter = new CollisionEvent2D();
	public CollisionEvent2D onCollisionStay = new CollisionEvent2D();
	public CollisionEvent2D onCollisionExit = new CollisionEvent2D();


	void OnCollisionEnter2D(Collision2D coll) {

		// The filter checks coll.collider, the other object's collider, not this object's.
		if(ComponentCallbackFunction.isInvokable(this, coll.collider)) {
			onCollisionEnter.Invoke(gameObject, coll);
		}
	}
	void OnCollisionStay2D(Collision2D coll) {
		
		if(ComponentCallbackFunction.isInvokable(this, coll.collider)) {
			onCollisionStay.Invoke(gameObject, coll);
		}
	} 
	void OnCollisionExit2D(Collision2D coll) {

		if(ComponentCallbackFunction.isInvokable(this, coll.collider)) {
			onCollisionExit.Invoke(gameObject, coll);
		}
	}

}
