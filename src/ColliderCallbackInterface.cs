/*
 * Tag and transform filters that ComponentCallbackFunction.isInvokable reads before each callback
 * fires.
 */
using UnityEngine;

public class ColliderCallbackInterface : MonoBehaviour {
	public string[] ignoreTags;
	public string[] acceptTags;
	public Transform[] ignoreTransforms;
	public Transform[] acceptTransforms;
	public bool affectToParent = false;
	
}
