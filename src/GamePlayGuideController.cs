/*
 * Drives the tutorial sequence. After a few frames it runs the aiming, bomb and item guides in
 * that order, skipping any whose GuidePref flag is already set. Each guide is started by
 * activating it alone among its siblings, with a completion callback that stores its flag and sets
 * a local stop flag, which the coroutine polls every 0.1 seconds. If at least one guide ran, a
 * congratulation view is shown, and then the object disables itself. The static inGuide is true
 * while this object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class GamePlayGuideController : MonoBehaviour
{
    public AimingGuideController aimGuide;
    public BoomGuideController boomGuide;
    public SuperDamageGuideController superDamageGuide;
    public ItemPanelButton itemPanelButton;
    public Transform congratulationView;
    public static bool inGuide = false;

    void Start()
    {
        StartCoroutine(startGuide());
    }

    IEnumerator startGuide()
    {
        inGuide = false;
        // Gives other objects in the scene a few frames before the guides look them up with
        // FindObjectOfType.
        yield return new WaitForSeconds(0.01f);
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.01f);
        yield return new WaitForEndOfFrame();
        {
            var anyGuideRan = false;
            inGuide = true;
            if (!GuidePref.isAimingGuided.getValue())
            {
                var stopAim = false;
                // The aiming guide needs weapon 0 in the scene named PlayingScene; otherwise it
                // activates weapon 0, sets the left hand and calls GameSceneManager.playingScene
                // before continuing.
                if (WeaponPref.getCurrentActiveWeapon().index != 0 || !gameObject.scene.name.Equals("PlayingScene", StringComparison.OrdinalIgnoreCase))
                {
                    WeaponPref.weapons[0].setActive();
                    GamePref.setLeftHand(true);
                    GameSceneManager.playingScene();
                    yield return new WaitForEndOfFrame();
                    yield return null;
                }
                anyGuideRan = true;
                stopAim = false;
                startAimingGuide(() => stopAim = true);
                while (!stopAim)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(0.5f);
            }

            if (!GuidePref.isBoomGuided.getValue())
            {
                var stopBoom = false;
                anyGuideRan = true;
                stopBoom = false;
                startBoomGuide(() => stopBoom = true);
                while (!stopBoom)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                // Waits 1 second after the bomb guide if the player is still alive, otherwise 3.
                yield return new WaitForSeconds(PlayingSceneController.i.playerAlive? 1 : 3);
            }
            if (!GuidePref.isItemGuided.getValue())
            {
                var stopItem = false;
                anyGuideRan = true;
                stopItem = false;
                itemPanelButton.showPanel();
                startSuperDamageGuide(() => stopItem = true);
                while (!stopItem)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(0);
            }


            if (anyGuideRan)
            {
                yield return new WaitForSeconds(0.8f);
                congratulationView.gameObject.SetActive(true);
                Debug.Log("Done guide");
            }
            gameObject.SetActive(false);
        }
     
    }
    private void OnEnable()
    {
        inGuide = true;
    }
    private void OnDisable()
    {
        inGuide = false;
    }

    private void startAimingGuide(Action onComplete)
    {
        // Clearing earlier listeners keeps a callback left over from a previous run from firing in
        // this one.
        aimGuide.onGuideCompleted.RemoveAllListeners();
        aimGuide.onGuideCompleted.AddListener(() =>
        {
            GuidePref.isAimingGuided.setValue(true);
            onComplete();
        });
        SingleActive(aimGuide.transform);

    }
    private void startBoomGuide(Action onComplete)
    {
        boomGuide.onGuideCompleted.RemoveAllListeners();
        boomGuide.onGuideCompleted.AddListener(() =>
        {
            GuidePref.isBoomGuided.setValue(true);
            onComplete();
        });
        SingleActive(boomGuide.transform);
    }
    private void startSuperDamageGuide(Action onComplete)
    {
        superDamageGuide.onGuideCompleted.RemoveAllListeners();
        superDamageGuide.onGuideCompleted.AddListener(() =>
        {
            GuidePref.isItemGuided.setValue(true);
            onComplete();
        });
        SingleActive(superDamageGuide.transform);
    }

    /// <summary>
    /// Deactivating the siblings triggers their OnDisable, which restores whatever another guide
    /// had changed, and activating the target triggers its OnEnable, which sets up the new guide;
    /// the completion listener is added before this call so no completion is missed.
    /// </summary>
    private void SingleActive(Transform transform)
    {
        foreach (Transform child in transform.parent)
        {
            if (child != transform)
            {
                child.gameObject.SetActive(false);
            }
        }
        transform.gameObject.SetActive(true);
    }
}
