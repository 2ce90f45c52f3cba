/*
 * Keeps one stickman per child template of this object for two-player mode. Start records the
 * templates, lists the owned weapons' resource names in a fixed order, and spawns every slot on
 * the active weapon. Each respawn clones a template and puts it at a random point in its
 * GenerateArea. When that stickman dies, a shielded replacement follows 2 s later and the body is
 * removed after 3 s. Successive spawns in a slot step through the owned weapons in turn, and
 * setStickmanMove can later set the stickmen moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TwoPlayerAutomaticRespawn : MonoBehaviour
{
    /// <summary>
    /// Template children, captured in Start before any clones are added under this transform.
    /// </summary>
    private Transform[] childs;

    public float respawnShieldTime = 3f;

    string[] stickmanResourcesName;
    /// <summary>
    /// Per-slot index into stickmanResourcesName, raised after each spawn and wrapped with %.
    /// </summary>
    int[] stickmanTypes;

    private void Start()
    {
        childs = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            childs[i] = transform.GetChild(i);
        }

        stickmanTypes = new int[childs.Length];
        ArchievementList.instance.addPlayTwoPlayerModeArchievement(1);

        List<WeaponPref.WeaponProperty> ownedWeapons = new List<WeaponPref.WeaponProperty>();
        // Owned weapons are collected in the index order 0, 4, 2, 1, 5, 3, 6, 7, and this order
        // sets the respawn cycle.
        if (WeaponPref.weapons[0].isTakeOwn()) ownedWeapons.Add(WeaponPref.weapons[0]);
        if (WeaponPref.weapons[4].isTakeOwn()) ownedWeapons.Add(WeaponPref.weapons[4]);
        if (WeaponPref.weapons[2].isTakeOwn()) ownedWeapons.Add(WeaponPref.weapons[2]);
        if (WeaponPref.weapons[1].isTakeOwn()) ownedWeapons.Add(WeaponPref.weapons[1]);
        if (WeaponPref.weapons[5].isTakeOwn()) ownedWeapons.Add(WeaponPref.weapons[5]);
        if (WeaponPref.weapons[3].isTakeOwn()) ownedWeapons.Add(WeaponPref.weapons[3]);
        if (WeaponPref.weapons[6].isTakeOwn()) ownedWeapons.Add(WeaponPref.weapons[6]);
        if (WeaponPref.weapons[7].isTakeOwn()) ownedWeapons.Add(WeaponPref.weapons[7]);

        stickmanResourcesName =
            ownedWeapons
            .Select((x) => x.resourceName)
            .ToArray();

        // The last owned weapon reporting itself active gives the starting index; if none is
        // active, it stays 0.
        int resourceI = 0;
        for (int i = 0; i < ownedWeapons.Count; i++)
        {
            if (ownedWeapons[i].isActive())
            {
                resourceI = i;
            }
        }

        for (int i = 0; i < childs.Length; i++)
        {
            stickmanTypes[i] = resourceI;
            respawn(i, 0);
        }
    }

    void respawn(int childID, float delay, bool addShield = false)
    {
        StartCoroutine(respawnDelay(childID, delay, addShield));
    }

    IEnumerator respawnDelay(int childID, float delay, bool addShield = false)
    {
        yield return new WaitForSeconds(delay);

        Transform newStickman = GameObject.Instantiate(childs[childID], transform, false);
        StickmanUpdater stickmanUpdater = newStickman.GetComponentInChildren<StickmanUpdater>(true);
        // With three owned weapons and a start index of 2, a slot spawns the names at positions 2,
        // 0, 1, 2 and so on.
        stickmanUpdater.stickmanName = stickmanResourcesName[stickmanTypes[childID] % stickmanResourcesName.Length];
        stickmanTypes[childID]++;

        Transform spawnArea = newStickman.Find("GenerateArea");
        RectTransform rectTransform = spawnArea.GetComponent<RectTransform>();

        stickmanUpdater.transform.position = getRandomPosition(rectTransform, stickmanUpdater.GetComponent<RectTransform>());
        // Only respawns after a death get a shield, lasting respawnShieldTime and added once the
        // stickman has initialized.
        if (addShield)
            stickmanUpdater.onInitialized.AddListener((_stickmanUpdater )=>
            {
                stickmanUpdater.stickman.addShield(true, false, respawnShieldTime);
            });          

        DragConsoleController dragConsoleController = newStickman.GetComponentInChildren<DragConsoleController>(true);
        dragConsoleController.onDie.AddListener(() =>
        {
            respawn(childID, 2, true);
            Destroy(newStickman.gameObject, 3);
        });

        // Children are gathered before activation; each is moved to layer 13 for 0.5 s and then
        // put back on its old layer.
        GameObject[] newStickmanChildren = UniGOFunc.getAllChildren(newStickman.gameObject);
        newStickman.gameObject.SetActive(true);
        foreach (GameObject child in newStickmanChildren)
            StartCoroutine(setLayer(child, 13, 0.5f));
    }

    IEnumerator setLayer(GameObject obj, int layer, float time)
    {
        int oldLayer = obj.layer;
        if (obj != null)
            obj.layer = layer;
        yield return new WaitForSeconds(time);
        if (obj != null)
            obj.layer = oldLayer;
    }

    /// <summary>
    /// Adds movement to stickmen, inactive ones included, that have no MovableObject and are either
    /// alive or not yet initialized.
    /// </summary>
    public void setStickmanMove()
    {
        foreach (StickmanUpdater stickmanUpdater in GetComponentsInChildren<StickmanUpdater>(true))
        {
            if (stickmanUpdater.GetComponent<MovableObject>() == null)
                if (stickmanUpdater.stickman == null || stickmanUpdater.stickman.archer.alive)
                    stickmanMove(stickmanUpdater);
        }
    }

    void stickmanMove(StickmanUpdater player)
    {
        if (player.GetComponent<MovableObject>() != null) return;

        MovableObject movableObject = player.gameObject.AddComponent<MovableObject>();
        // Active stickmen get a random speed from 100 to 139, and inactive ones get 120.
        movableObject.speed = player.gameObject.activeInHierarchy ? UnityEngine.Random.Range(100, 140) : 120;
        movableObject.loopType = iTween.LoopType.pingPong;

        Transform playerMovablePoints = player.transform.parent.Find("StickmanMovePoint");
        playerMovablePoints.position = new Vector3(player.transform.position.x, playerMovablePoints.position.y, playerMovablePoints.position.z);
        movableObject.points = playerMovablePoints;
    }

    /// <summary>
    /// Shrinks the area by the archer's half-width at both x edges and by its full height at the
    /// top. For example, with an area spanning x 0–400 and y 0–300 and an archer of 40×80, x is
    /// drawn from 20–380 and y from 0–220. The z component is dropped on return.
    /// </summary>
    Vector2 getRandomPosition(RectTransform rectTransform, RectTransform archerRectTransform)
    {
        Vector3 archerRectSize = archerRectTransform.TransformVector(archerRectTransform.rect.size / 2);

        Vector3 rectTransformMin = rectTransform.TransformPoint(rectTransform.rect.min) + new Vector3(archerRectSize.x, 0);
        Vector3 rectTransformMax = rectTransform.TransformPoint(rectTransform.rect.max) - new Vector3(archerRectSize.x, archerRectSize.y * 2);

        return new Vector3(UnityEngine.Random.Range(rectTransformMin.x, rectTransformMax.x), UnityEngine.Random.Range(rectTransformMin.y, rectTransformMax.y));
    }
}
