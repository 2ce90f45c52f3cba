/*
 * Moves this object along the children of points as waypoints using iTween. Start first moves it
 * in a straight line at speed to the first waypoint, then iTween's oncomplete message calls move,
 * which runs the whole path with the chosen loopType.
 */
using UnityEngine;
using UnityEngine.Events;

public class MovableObject : MonoBehaviour
{
    public float speed;
    public Transform points;
    private Transform[] childs;

    public iTween.LoopType loopType = iTween.LoopType.loop;

    // Start is called before the first frame update
    void Start()
    {

        // points needs at least one child, because childs[0] is used below.
        childs = new Transform[points.childCount];
        for (int idx = 0; idx < points.childCount; idx++)
        {
            childs[idx] = points.GetChild(idx);
        }

        float time = ((transform.position - childs[0].position).magnitude / speed);

        iTween.MoveTo(gameObject, iTween.Hash(
            "position", childs[0].position,
            "movetopath", false,
            "speed", speed,
            "easeType", "linear",
            "oncomplete", "move"
            )
        );
    }

    void move()
    {
        // Path time is the total path length divided by speed, so the path keeps the same speed;
        // for example, 240 units at speed 120 takes 2 seconds.
        float time = this.distance(childs) / speed;

        iTween.MoveTo(gameObject, iTween.Hash(
            "path", childs,
            "movetopath", false,
            "time", time,
            "looptype", loopType,
            "easeType", "linear",
            "onupdate", "itweenupdate"
            )
        );
    }

    float distance(Transform[] paths)
    {
        float distance = 0;
        // Sums consecutive segment lengths; zero or one waypoint gives 0.
        for (int i = 1; i < paths.Length; i++)
        {
            var p1 = paths[i].position;
            var p2 = paths[i - 1].position;

            distance += (p1 - p2).magnitude;
        }

        return distance;
    }

    /// <summary>
    /// Removes every iTween on this object and then this component, stopping the object where it
    /// is.
    /// </summary>
    public void stopMove()
    {
        foreach (var iTweenComponent in GetComponents<iTween>())
            Destroy(iTweenComponent);
        Destroy(this);
    }
}
