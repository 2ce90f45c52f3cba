using UnityEngine;

/// <summary>
/// Holds an Identity value set in the inspector; the component has no behaviour.
/// </summary>
public class WeaponRegister : MonoBehaviour {
    public int Identity;

    // Use this for initialization
    void Start () {
		
	}
}
