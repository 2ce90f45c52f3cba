/*
 * Stores an integer identifier on a GameObject for other code to read.
 */
using UnityEngine;

public class WeaponIdentifier : MonoBehaviour
{
    public int identifier;
}
