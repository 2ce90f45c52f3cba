/*
 * Same filtered trigger events as TriggerCallback2D, without the stay event, for when only the
 * start and end of an overlap matter.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEnterExitCallback2D : ColliderCallbackInterface {
	[System.Serializable]
	public class TriggerEvent2D : UnityEvent<GameObject, Collider2D> {
	}

	public TriggerEvent2D onTriggerEnter = new TriggerEvent2D();
	public TriggerEvent2D onTriggerExit = new TriggerEvent2D();


	void OnTriggerEnter2D(Collider2D coll) {
		if(ComponentCallbackFunction.isInvokable(this, coll)) {
			onTriggerEnter.Invoke(gameObject, coll);
		}
	}


	void OnTriggerExit2D(Collider2D coll) {
		if(ComponentCallbackFunction.isInvokable(this, coll)) {
			onTriggerExit.Invoke(gameObject, coll);
		}
	}

}
