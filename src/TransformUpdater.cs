/*
 * At Awake, replaces this object with a clone of a prefab. As a child, the clone sits at the local
 * origin and only this component is removed. Otherwise the clone becomes a sibling that takes this
 * object's local position, optionally its scale, its sibling index and its name, and this object
 * is destroyed.
 */
using UnityEngine;

public class TransformUpdater : MonoBehaviour
{
	public Transform prefab;
	public bool UpdateAsChild;
	public bool UpdateScale;

	// Use this for initialization
	void Awake ()
	{
		Transform clone = null;

		if (prefab.GetComponent<RectTransform> () != null) {
			clone = UnityEngine.Object.Instantiate (prefab.GetComponent<RectTransform> (), UpdateAsChild? transform: transform.parent, false);
		}
		else {
			clone = UnityEngine.Object.Instantiate (prefab, UpdateAsChild? transform: transform.parent, false);
		}

		if (UpdateAsChild) {
			clone.transform.localPosition = new Vector3 (0, 0, 0);
		} else {
			clone.transform.localPosition = transform.localPosition;
		}

		if (UpdateScale) {
			if (!UpdateAsChild) {
				clone.transform.localScale = transform.localScale;
			}
		}

		clone.gameObject.name = this.transform.gameObject.name;

		if (UpdateAsChild) {
			Destroy (this);
		} else {
			clone.SetSiblingIndex (transform.GetSiblingIndex ());
			Destroy (gameObject);
		}
	}
}
