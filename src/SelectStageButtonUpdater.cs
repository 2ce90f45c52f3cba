/*
 * Spawns its button from Prefab as a child at Start, passing on LevelID. It anchors the button to
 * the centre with zero offset and activates it, so a disabled prefab can serve as the template.
 */
using System;
using UnityEngine;


public class SelectStageButtonUpdater : MonoBehaviour
{
    public int LevelID;
    public SelectStageButtonController Prefab;
    [System.NonSerialized]
    public SelectStageButtonController Button;
    // Use this for initialization
    void Start()
    {
        // LevelID must already be set here; SelectStageButtonPackageController assigns it in
        // Awake.
        Button = Instantiate(Prefab, transform, false);
        Button.LevelID = LevelID;
        var rect = Button.GetComponent<RectTransform>();
        rect.anchorMin = new Vector2(0.5f, 0.5f);
        rect.anchorMax = new Vector2(0.5f, 0.5f);
        rect.anchoredPosition = Vector3.zero;
        Button.gameObject.SetActive(true);
    }
}
