/*
 * Runs the aiming tutorial step. On enable it freezes the automatic enemy stickman, turns off all
 * item spawners, shows the guide popup and listens to the player's arrow hits. The guide completes
 * only when an arrow hits something under a StickmanArcherController; any other hit reopens the
 * popup. OnDisable undoes each change and relies on fields that OnEnable fills, so the component
 * must be enabled before it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AimingGuideController : MonoBehaviour
{
    public Popup aimingGuideView;
    public UnityEvent onGuideCompleted;

    private DragConsoleController player;
    private ItemSpawnController[] itemSpawns;
    AutomaticSpawnController automaticSpawner;
    /// <summary>
    /// Starts as an empty handler so removing it is harmless; enablePlayerGuide replaces it, and
    /// disablePlayerGuide must remove that same instance.
    /// </summary>
    UnityAction<float, ArrowController, Collision2D> playerShootAction = (float damage, ArrowController arrow, Collision2D coll) => { };

    private void Awake()
    {
    }
    private void OnEnable()
    {
        blockAutomaticStickman();
        enablePlayerGuide();
        // Only the spawners active at this moment are found and recorded, so OnDisable reactivates
        // exactly these.
        itemSpawns = FindObjectsOfType<ItemSpawnController>();
        foreach (var itemSpawn in itemSpawns)
        {
            itemSpawn.gameObject.SetActive(false);
        }
        aimingGuideView.show();
    }

    private void enablePlayerGuide()
    {
        player = FindObjectOfType<DragConsoleController>();
        player.showGuide = true;
        playerShootAction = (float damage, ArrowController arrow, Collision2D coll) =>
        {
            var hitArcher = coll.collider.GetComponentInParent<StickmanArcherController>() != null;
            if (hitArcher)
            {
                onGuideCompleted.Invoke();
                // Unhooks the listener so later hits neither complete the guide again nor reopen
                // the popup.
                disablePlayerGuide();
            }
            else
            {
                aimingGuideView.show();
            }
        };

        player.archerCharacter.archer.onArrowHit.AddListener(playerShootAction);
    }
    private void disablePlayerGuide()
    {
        player.showGuide = false;
        player.archerCharacter.archer.onArrowHit.RemoveListener(playerShootAction);
    }

    private void blockAutomaticStickman()
    {
        automaticSpawner = FindObjectOfType<AutomaticSpawnController>();
        automaticSpawner.setOriginPosition();
        var Automation = automaticSpawner.GetComponentInChildren<AutomaticStickmanController>();

        Automation.archer.archer.idle();
        // The coroutine runs on this component, so it keeps repeating idle after the automation
        // component below is destroyed.
        StartCoroutine(idleStickman(Automation.archer.archer));
        Destroy(Automation);
        automaticSpawner.forGuide = true;
    }

    IEnumerator idleStickman(StickmanArcherController archer)
    {
        archer.idle();
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.idle();
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.idle();
    }
    private void enableAutomaticStickman()
    {
        automaticSpawner.forGuide = false;
    }

    void OnDisable()
    {
        enableAutomaticStickman();
        disablePlayerGuide();
        if (aimingGuideView != null && aimingGuideView.gameObject.activeInHierarchy)
        {
            aimingGuideView.hide();
        }
        foreach (var itemSpawn in itemSpawns)
        {
            if (itemSpawn != null)
                itemSpawn.gameObject.SetActive(true);
        }
    }
}
