/*
 * Runs the item tutorial step. On enable it freezes the automatic stickman, deactivates the item
 * spawners, shows the guide view and listens to the player's onShootable event. Once the view has
 * been hidden, the next onShootable raises onGuideCompleted. OnDisable removes the listener,
 * restores the spawner and reactivates the item spawners.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;

public class SuperDamageGuideController : MonoBehaviour
{
    public RectTransformTouch closeTouch;
    public Transform superDamageGuideView;
    public UnityEvent onGuideCompleted;

    private ItemSpawnController[] itemSpawns;
    private DragConsoleController player;
    UnityAction itemTouched = () => { };
    UnityAction<float, float, Vector3> playerShootAction = (float force, float angle, Vector3 dest) => { };
    AutomaticSpawnController automaticSpawner;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        blockAutomaticStickman();
        itemSpawns = FindObjectsOfType<ItemSpawnController>();
        foreach (var itemSpawn in itemSpawns)
        {
            itemSpawn.gameObject.SetActive(false);
        }

        player = FindObjectOfType<DragConsoleController>();
        playerShootAction = (float force, float angle, Vector3 dest) =>
        {
            // Shootable events are ignored while the view is still shown; after it is hidden, each
            // one raises onGuideCompleted again until this component is disabled.
            if (!superDamageGuideView.gameObject.activeInHierarchy)
            {
                onGuideCompleted.Invoke();
            }
        };
        player.onShootable.AddListener(playerShootAction);
        superDamageGuideView.gameObject.SetActive(true);
    }

    IEnumerator workUntil(Func<bool> condition)
    {
        while (!condition())
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void enablePlayerGuide()
    {
    }
    private void disablePlayerGuide()
    {
    }

    private void blockAutomaticStickman()
    {
        automaticSpawner = FindObjectOfType<AutomaticSpawnController>();
        automaticSpawner.setOriginPosition();
        // Destroys the automatic controller under the spawner; forGuide stays true until OnDisable
        // calls enableAutomaticStickman.
        Destroy(automaticSpawner.GetComponentInChildren<AutomaticStickmanController>());
        automaticSpawner.forGuide = true;
    }

    private void enableAutomaticStickman()
    {
        automaticSpawner.forGuide = false;
    }

    void OnDisable()
    {
        player.onShootable.RemoveListener(playerShootAction);
        enableAutomaticStickman();

        // Entries may have been destroyed in the meantime, so each one is null-checked before it
        // is reactivated.
        foreach (var itemSpawn in itemSpawns)
        {
            if (itemSpawn != null)
                itemSpawn.gameObject.SetActive(true);
        }
    }
}
