/*
 * Raises onChange whenever this RectTransform's dimensions change.
 */
using UnityEngine;
using UnityEngine.Events;

public class ContentDimensionChangeCallBack : MonoBehaviour
{
    public UnityEvent onChange = new UnityEvent();
    void OnRectTransformDimensionsChange()
    {
        onChange.Invoke();
    }
}
