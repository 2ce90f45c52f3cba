/*
 * Moves a silk particle system from StartPosition to a point on Destination over duration, then
 * fires OnFinish. The three non-serialized fields must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class SpiderSilkController : MonoBehaviour {
    public float duration;
    [System.NonSerialized]public Vector3 StartPosition;
    [System.NonSerialized]public Vector3 DestinationLocalPosition;
    [System.NonSerialized]public Transform Destination;
    public ParticleSystem Silk;
    public UnityEvent OnFinish= new UnityEvent();
    private void Start() {   
        Silk.transform.position = StartPosition;
        Silk.Play();
        TweenAction action = TweenAction.addTweenAction(gameObject, (value) => {
            // The target is transformed again on each tick so the silk follows a moving
            // Destination.
            Silk.transform.position = Vector3.Lerp(StartPosition, Destination.TransformPoint(DestinationLocalPosition), value);
        }, new Vector2(0, 1), duration);
        action.onFinish = () => {
            OnFinish.Invoke();
        };

    }
}
