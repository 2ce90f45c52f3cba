/*
 * Raises onChange with itself each frame in which this object's world position has changed since
 * it last fired.
 */
using UnityEngine;
using UnityEngine.Events;

public class ContentPositionChangeCallBack : MonoBehaviour
{
    [System.Serializable]
    public class PositionChangeEvent : UnityEvent<ContentPositionChangeCallBack> {
    };
	public PositionChangeEvent onChange = new PositionChangeEvent();
    /// <summary>
    /// NaN compares unequal to everything, so the first Update always fires and stores a real
    /// position.
    /// </summary>
    public Vector3 lastPosition = new Vector3(float.NaN, float.NaN, float.NaN);
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        var pos = transform.position;
        // Exact float comparison, so any movement at all, however small, counts as a change.
        if (float.IsNaN(lastPosition[0]) ||lastPosition[0] != pos[0]  || lastPosition[1] != pos[1]  || lastPosition[2] != pos[2]  )
        {
            onChange.Invoke(this);
            lastPosition = pos;
        }
    }
}
