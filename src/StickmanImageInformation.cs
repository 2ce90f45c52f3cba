/*
 * Holds a CapsuleColliderFitter axis in the editor; removes itself on Awake.
 */
using UnityEngine;

public class StickmanImageInformation : MonoBehaviour
{
    public CapsuleColliderFitter.Axis Axis;
    private void Awake()
    {
        Destroy(this);
    }
}
