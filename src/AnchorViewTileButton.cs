/*
 * Sends a press on an indicator tile to the AnchorPanelController above it, using the tile's
 * sibling index as the target page.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AnchorViewTileButton : MonoBehaviour
{

    AnchorPanelController anchorPanel;

    void Start()
    {
        anchorPanel = GetComponentInParent<AnchorPanelController>();
        UniGOFunc.addEventTrigger(this.transform, EventTriggerType.PointerDown, () =>
        {
            buttonTouched();
        });
    }

    void buttonTouched()
    {
        // The tile's sibling index matches the content child index, because the tiles are created
        // one per content child.
        anchorPanel.affectActiveID(transform.GetSiblingIndex());
    }
}
