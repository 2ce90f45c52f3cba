using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// On start, waits a frame and, if the start guide has not been completed, shows only the
/// play-button guide among its siblings. It then polls until that guide reports completion and
/// finally deactivates this object. If the guide was already completed, it deactivates right away.
/// </summary>
public class StartMenuGuideController : MonoBehaviour
{
    public PlayButtonGuideController playButtonGuide;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(startGuide());
    }

    IEnumerator startGuide()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0);
        if (!GuidePref.isStartGuided.getValue())
        {
            bool stopAim = false;
            startPlayButtonGuide(() => stopAim = true);
            
            // Polls every 0.1 s until the guide's completion listener sets the flag.
            while (!stopAim)
            {
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(0);
        }
        
        gameObject.SetActive(false);
    }

    void startPlayButtonGuide(Action onComplete)
    {
        // Clearing listeners first keeps repeated calls from stacking completion handlers.
        playButtonGuide.onGuideCompleted.RemoveAllListeners();
        playButtonGuide.onGuideCompleted.AddListener(() =>
        {
            // The saved flag means later starts skip the guide.
            GuidePref.isStartGuided.setValue(true);
            onComplete();
            Debug.Log("Completed start guide");
        });
        SingleActive(playButtonGuide.transform);
    }

    void SingleActive(Transform transform)
    {
        // Every sibling under the same parent is hidden so that only the given guide is visible.
        foreach (Transform t in transform.parent)
        {
            if (t != transform)
            {
                t.gameObject.SetActive(false);
            }
        }
        transform.gameObject.SetActive(true);
    }
}
