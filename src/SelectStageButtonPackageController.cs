/*
 * Lays out one page of level buttons and assigns them consecutive level IDs starting at
 * StartButtonID. The page containing the last played level is scrolled to the centre at once. Each
 * page shows its Content only while its span between LeftClamp and RightClamp overlaps the
 * screen's horizontal range.
 */
using UnityEngine;


public class SelectStageButtonPackageController : MonoBehaviour
{
    public Transform LeftClamp, RightClamp, Content;
    private float ScreenClampLeft, ScreenClampRight;
    public int StartButtonID;
    public SelectStageButtonUpdater[] Buttons;
    void Awake()
    {
        Updating = false;
        var parentRect = transform.parent.GetComponent<RectTransform>();
        var rect = GetComponent<RectTransform>();
        // The page is made as wide as its parent, so each page fills the scroll view.
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width);

        // The screen edges are world x values at depth 10 from the main camera, the units compared
        // with the clamp positions in Update.
        ScreenClampLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10)).x;
        ScreenClampRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10)).x;
        var playingLevel = StageList.LastPlayLevel.value;
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].LevelID = StartButtonID + i;
            if (Buttons[i].LevelID == playingLevel)
            {
                // Waits two frames for layout before centring the page instantly (duration 0).
                StartCoroutine(UniGOFunc.JumpFrame(() =>
                {
                    // Updating is static and shared by all pages. Each Awake resets it, and
                    // visibility updates start for every page only after the centring jump.
                    Updating = true;
                    GetComponentInParent<GameMap_LevelPanelController>().ButtonController.setMidChild(transform.GetSiblingIndex(), 0);
                }, 2));
            }
        }

        // Content stays hidden until the first update that finds the page on screen.
        Content.gameObject.SetActive(false);
    }
    static bool Updating = false;
    void Update()
    {
        if (!Updating)
        {
            return;
        }
        // The page is off screen when its left edge is past the right screen edge or its right
        // edge is before the left one.
        if (LeftClamp.position.x > ScreenClampRight || RightClamp.position.x < ScreenClampLeft)
        {
            Content.gameObject.SetActive(false);
        }
        else
        {
            Content.gameObject.SetActive(true);
        }
    }

}
