/*
 * Its Start and Update are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class WeaponInterface : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
}
