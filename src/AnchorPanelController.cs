/*
 * Drives a row of indicator tiles (dots) for a horizontally snapping ScrollRect. In Awake it makes
 * one tile per content child. Start then puts a position watcher on a content child. Each time
 * that child moves, the content child nearest the viewport centre is looked up through
 * ScrollRectButtonController and its tile gets activeSprite while the others get inactiveSprite.
 * Tapping a tile goes the other way: affectActiveID asks the button controller to scroll that
 * child to the centre.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class AnchorPanelController : MonoBehaviour
{
    public Sprite activeSprite;
    public Sprite inactiveSprite;
    Image image;
    ScrollRect scrollRect;
    public ScrollRectButtonController scrollrectButton;
    bool firstRun = true;
    /// <summary>
    /// Starts at -1, which matches no sibling index, so the first position check always paints the
    /// tiles.
    /// </summary>
    int lastActiveID = -1;
    void Awake()
    {
        scrollRect = GetComponentInParent<ScrollRect>();
        // The tile count is set in Awake so the tiles exist before any Start, including Start on
        // the tiles themselves.
        setNumberOfTile(scrollRect.content.childCount);
    }
    // Use this for initialization
    void Start()
    {
        scrollRect = GetComponentInParent<ScrollRect>();
        image = GetComponent<Image>();
        // Needs at least two content children; child 1 is watched because any content child moves
        // with the content.
        var child = scrollRect.content.GetChild(1).GetComponent<RectTransform>();
        if (scrollrectButton == null)
        {
            scrollrectButton = this.transform.parent.GetComponentInChildren<ScrollRectButtonController>();
        }
        var listener = child.gameObject.AddComponent<ContentPositionChangeCallBack>();
        listener.onChange.AddListener(scrollRectContentPositionChange);

        // Refreshes a few times so the tiles follow the first layout even if the watched child
        // does not move.
        StartCoroutine(firstStart());

    }
    IEnumerator firstStart()
    {
        // Five refreshes, each about 0.2 s plus a frame apart, cover roughly the first second.
        for (int i = 0; i < 5; i++)
        {
            scrollRectContentPositionChange();
            yield return new WaitForSeconds(0.2f);
            yield return new WaitForEndOfFrame();
        }
    }
    private void scrollRectContentPositionChange(ContentPositionChangeCallBack callback = null)
    {
        // getChild(0f) gives the content child whose centre is nearest the viewport centre, so its
        // sibling index is the tile to light.
        var current = scrollrectButton.getChild(0f).GetSiblingIndex();
        if (current != lastActiveID)
        {
            setActiveID(current);
            lastActiveID = current;
        }
    }

    /// <summary>
    /// Clones child 0 as the template, so the panel must hold at least one tile.
    /// </summary>
    public void setNumberOfTile(int number)
    {
        var sampleTile = this.transform.GetChild(0);

        for (int i = this.transform.childCount - 1; i >= number; i--)
        {
            // Destroy is deferred until the end of the frame, so childCount in the next loop still
            // counts these tiles; when shrinking, no clones are added.
            GameObject.Destroy(this.transform.GetChild(i).gameObject);
        }
        // Growing from 3 tiles to 5 clones the template twice, for i = 3 and i = 4.
        for (int i = this.transform.childCount; i < number; i++)
        {
            Instantiate(sampleTile, this.transform);
        }
    }

    public void setActiveID(int ID)
    {
        // An ID outside 0..childCount-1, such as -1, leaves every tile inactive.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (i == ID)
            {
                setActive(this.transform.GetChild(i), true);
            }
            else
            {
                setActive(this.transform.GetChild(i), false);
            }
        }
    }
    public void affectActiveID(int ID)
    {
        scrollrectButton.setMidChild(ID, scrollrectButton.buttonMoveTime);
    }

    private void setActive(Transform button, bool isActive)
    {
        // The sprite sits on the tile's first child, not on the tile itself.
        button.GetChild(0).GetComponent<Image>().sprite = isActive ? activeSprite : inactiveSprite;
    }


}
