using UnityEngine;

/// <summary>
/// 움직일 오브젝트를 붙들고 움직여 달라붙게 만드는 스크립트
/// </summary>
public class TransformGripper : MonoBehaviour
{
    public Transform gripable;

    // Start is called before the first frame update
    void Start()
    {
    
    }

    /// <summary>
    /// Runs in LateUpdate so the target follows this transform after the frame's Update moves.
    /// </summary>
    void LateUpdate()
    {
        if (gripable != null)
        {
            gripable.position = this.transform.position;
        }
    }
}
