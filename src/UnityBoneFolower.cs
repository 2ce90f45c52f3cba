/*
 * Holds a SkeletonBone reference assigned in the Inspector.
 */
using UnityEngine;

public class UnityBoneFolower : MonoBehaviour {

    public SkeletonBone SkeletonBone;
	void Start () {
		
	}
}
