/*
 * Invokes onRightHand once at Awake when the saved setting is right-handed, then removes this
 * component.
 */
using UnityEngine;
using UnityEngine.Events;

public class RightHandDetectCallback : MonoBehaviour
{
    public UnityEvent onRightHand;
    void Awake()
    {
        if(!GamePref.isLeftHand())
        {
            onRightHand.Invoke();
        }
        Destroy(this);
    }
    public void Destroy(Object target)
    {
        UnityEngine.Object.Destroy(target);
    }
}
