/*
 * Spawns the player stickman by cloning a template. It also swaps out the previous player once the
 * new one has initialised. The clone takes the prefab's place among its siblings and uses the
 * currently active weapon's resource. Its death and initialisation are forwarded through the
 * onPlayerDie and onPlayerChange actions. Every spawn after the first gets a short run of repeated
 * shields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class LevelPlayingScenePlayerGenerator : MonoBehaviour
{
    public Transform playerPrefab;
    [System.NonSerialized]
    public StickmanArcherCharacter player;
    public LevelPlayingPowerButton PlayerPower;
    [System.NonSerialized]
    public Transform playingStickman;
    private bool firstPlayer = true;
    [System.NonSerialized]
    public bool playerAlive;
    /// <summary>
    /// The callbacks default to empty lambdas, so they can be invoked without null checks.
    /// </summary>
    public Action onPrePlayerChange = () => { };
    public Action<StickmanArcherCharacter> onPlayerChange = (_) => { };
    public Action<StickmanArcherCharacter> onPlayerDie = (_) => { };
    void Awake()
    {

    }

    public void generatePlayer()
    {
        Debug.Log("观看视频广告继续游戏");
        // This is set even when the call returns early because the current player is still alive.
        playerAlive = true;
        // Calling this while the player lives does nothing, so repeated calls never make
        // duplicates.
        if (player && player.archer && player.archer.alive) return;


        onPrePlayerChange();
        // The prefab is used as an in-scene template: the clone goes under the same parent and,
        // below, takes the template's sibling index.
        var newStickman = Instantiate(playerPrefab, playerPrefab.parent, false);
        newStickman.SetSiblingIndex(playerPrefab.GetSiblingIndex());
        var stickmanUpdater = newStickman.GetComponentInChildren<StickmanUpdater>(true);
        stickmanUpdater.stickmanName = WeaponPref.getCurrentActiveWeapon().resourceName;
        var dragConsole = newStickman.GetComponentInChildren<DragConsoleController>(true);


        dragConsole.onDie.AddListener(() =>
        {
            playerAlive = false;
            onPlayerDie(stickmanUpdater.stickman);
        });
        // The old player is kept until the new stickman has finished initialising, so at no moment
        // is there no player.
        stickmanUpdater.onInitialized.AddListener((_playerInstance) =>
        {
            if (player != null)
            {
                // The old player's root is two levels above its character component.
                GameObject.Destroy(player.transform.parent.parent.gameObject);
                var allArcher = GameObject.FindObjectsOfType<StickmanArcherController>();
                foreach (var archer in allArcher)
                {
                    // Dead archers on the StickmanA layer are removed along with the old player.
                    // Archers on other layers and living ones stay.
                    if (!archer.alive && archer.gameObject.layer == LayerMask.NameToLayer("StickmanA"))
                    {
                        GameObject.Destroy(archer.gameObject);                    
                    }
                }
            }
            player = stickmanUpdater.stickman;
            // Only respawns get the shield; the first spawn of the scene does not.
            if (!firstPlayer)
                StartCoroutine(addShield(stickmanUpdater.stickman));
            firstPlayer = false;
            onPlayerChange(stickmanUpdater.stickman);
        });
        newStickman.gameObject.SetActive(true);
        playingStickman = newStickman;

    }
    /// <summary>
    /// Applies the same 5-second shield four times, spaced by 0.1 s plus a frame, so it is applied
    /// again if an earlier call did not take.
    /// </summary>
    IEnumerator addShield(StickmanArcherCharacter archer)
    {
        archer.addShield(true, true, 5f);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5f);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5f);
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        archer.addShield(true, true, 5f);
    }
    void Start()
    {
        name = "LevelPlayingScenePlayerGenerator";
        // The first spawn waits for the end of the frame, after other objects have run Start.
        StartCoroutine(UniGOFunc.endFrameCoroutine(() =>
        {
            generatePlayer();
        }));
    }

    /// <summary>
    /// Makes the stickman move ping-pong at speed 120 along the points under its sibling
    /// StickmanMovePoint. The container is first shifted so its x matches the stickman.
    /// </summary>
    void moveStickarcher(StickmanUpdater player)
    {
        var controller = player.gameObject.AddComponent<MovableObject>();
        controller.speed = 120;
        controller.loopType = iTween.LoopType.pingPong;
        var pointsContainer = player.transform.parent.Find("StickmanMovePoint");
        pointsContainer.position = new Vector3(player.transform.position.x, pointsContainer.position.y, pointsContainer.position.z);
        controller.points = pointsContainer;
    }
}
