/*
 * Holds an angle offset, an arrow prefab, a RectTransform cached on first use, and a Destroyed
 * flag.
 */
using UnityEngine;

public class WeaponGenerator : MonoBehaviour
{
    public float angleOffset;
    public RectTransform arrowPrefab;
    private RectTransform _rectTransform;

    public RectTransform rectTransform {
        get {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }
    /// <summary>
    /// NonSerialized keeps Destroyed out of the Inspector and saved data, so each instance starts
    /// with it false.
    /// </summary>
    [System.NonSerialized]
    public bool Destroyed = false;
}
