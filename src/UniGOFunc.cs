using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// GameObject helpers shared by the game. The coroutine helpers only build the IEnumerator; the
/// caller runs it with its own StartCoroutine.
/// </summary>
public static class UniGOFunc
{
    public static IEnumerator delayCoroutine(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Waits in real time, so the delay still runs while timeScale is zero.
    /// </summary>
    public static IEnumerator delayCoroutineRealtime(Action action, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        action();
    }

    public static IEnumerator endFrameCoroutine(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }

    /// <summary>
    /// Runs the action after the given number of frames has passed.
    /// </summary>
    public static IEnumerator JumpFrame(Action action, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        action();
    }

    public static IEnumerator WaitCoroutine(Func<bool> condition, Action action)
    {
        yield return new WaitUntil(condition);
        action();
    }

    /// <summary>
    /// Adds an entry for the event type to the object's EventTrigger, adding the EventTrigger when
    /// the object has none.
    /// </summary>
    public static void addEventTrigger(Transform transform, EventTriggerType type, Action action)
    {
        EventTrigger trigger = transform.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = transform.gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(data => action());
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// The canvas with the highest sorting order, which draws on top of the others.
    /// </summary>
    public static Canvas upperCanvas()
    {
        return UnityEngine.Object.FindObjectsOfType<Canvas>().OrderBy(canvas => canvas.sortingOrder).LastOrDefault();
    }

    /// <summary>
    /// Loads the popup from Resources and places it under the top canvas.
    /// </summary>
    public static T InstantiatePopupAdsSize<T>(string resourceName) where T : Component
    {
        return DailyRewardController.InstantiatePopup<T>(resourceName);
    }

    /// <summary>
    /// The nearest of the transform and its ancestors that holds a component of the type. When
    /// none does, the root is returned, so GetComponent of that type on the result gives null.
    /// </summary>
    public static Transform getParent(Transform transform, Type type)
    {
        for (Transform current = transform; current != null; current = current.parent)
        {
            if (current.GetComponent(type) != null)
            {
                return current;
            }
        }
        return transform.root;
    }

    /// <summary>
    /// The transform and all its ancestors, nearest first. Every caller passes a null type.
    /// </summary>
    public static Transform[] getParents(Transform transform, Type type)
    {
        List<Transform> parents = new List<Transform>();
        for (Transform current = transform; current != null; current = current.parent)
        {
            parents.Add(current);
        }
        return parents.ToArray();
    }

    /// <summary>
    /// The object itself and every descendant, active or not.
    /// </summary>
    public static GameObject[] getAllChildren(GameObject gameObject)
    {
        return gameObject.GetComponentsInChildren<Transform>(true).Select(child => child.gameObject).ToArray();
    }

    /// <summary>
    /// Every Collider2D on the listed objects.
    /// </summary>
    public static Collider2D[] getAllCollider2D(GameObject[] gameObjects)
    {
        List<Collider2D> colliders = new List<Collider2D>();
        foreach (GameObject gameObject in gameObjects)
        {
            colliders.AddRange(gameObject.GetComponents<Collider2D>());
        }
        return colliders.ToArray();
    }

    public static Vector2 collisionVelocity(Collision2D collision)
    {
        return collision.relativeVelocity;
    }

    /// <summary>
    /// Adds a component of the original's type to the destination and copies its public fields.
    /// </summary>
    public static T CopyComponent<T>(this T original, GameObject destination) where T : Component
    {
        return FuncHingeJoints.CopyComponent((T)destination.AddComponent(original.GetType()), original);
    }
}
