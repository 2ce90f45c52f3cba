/*
 * Mirrors the panel and each listed item horizontally: true makes every x scale negative, false
 * makes it positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPanelFlip : MonoBehaviour
{
    public Transform[] items;

    // Use this for initialization
    void Start()
    {
        
    }

    public void rightHand(bool _rightHand)
    {
        foreach (Transform item in items)
        {
            // The absolute value makes repeated calls give the same result; e.g. an x scale of -2
            // becomes 2 when false and stays -2 when true.
            item.localScale = new Vector3((_rightHand ? -1 : 1) * Mathf.Abs(item.localScale.x), item.localScale.y, item.localScale.z);
        }
        this.transform.localScale = new Vector3((_rightHand ? -1 : 1) * Mathf.Abs(this.transform.localScale.x), this.transform.localScale.y, this.transform.localScale.z);
    }
}
