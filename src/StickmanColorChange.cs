/*
 * Tints every Image under a transform whose texture is named "stick" or "stickround" with this
 * color. A fully transparent color hides those images instead. OnValidate reapplies it to the
 * component's own transform whenever the inspector changes it in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class StickmanColorChange : MonoBehaviour
{
    public int order;
    public Color color;

    public bool validate;

    void Start()
    {

    }
    void OnValidate()
    {
        if (Application.isEditor)
            ApplyColor(transform);
    }

    public void ApplyColor(Transform archer)
    {
        Image[] list = archer.GetComponentsInChildren<Image>(true);

        foreach (var image in list.Where(img => img.mainTexture != null && (img.mainTexture.name.Equals("stickround") || img.mainTexture.name.Equals("stick"))))
        { 
            if (color.a == 0f)
            {
                // Disabled rather than tinted, and re-enabled by any later call with a visible
                // color.
                image.enabled = false;
                continue;
            }
            else
                image.enabled = true;
            image.color = color;
        }
    }
}
