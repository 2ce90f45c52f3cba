/*
 * Empty marker component: StickmanArmorUpdate clones and destroys the transforms that carry it.
 */
using UnityEngine;

public class ArmorUpdateRegister : MonoBehaviour {

    void Start () {
		
	}
}
