/*
 * Shows the play-button guide while enabled and raises onGuideCompleted on the first touch of the
 * guide button after each enable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class PlayButtonGuideController : MonoBehaviour
{
    public RectTransformTouch playTouchGuideButton;
    public Transform playTouchGuideView;
    public UnityEvent onGuideCompleted;
    
    private ItemSpawnController[] itemSpawns;
    private UnityAction itemTouched = () => { };
    
    void Start()
    {
    }

    private void OnEnable()
    {
        // The delegate is rebuilt on each enable so that OnDisable removes exactly the instance
        // that was added.
        itemTouched = () =>
        {
            onGuideCompleted.Invoke();
            // The listener removes itself, so later touches in the same enable do not raise
            // completion again.
            playTouchGuideButton.onTouchDown.RemoveListener(itemTouched);
        };
        
        playTouchGuideButton.onTouchDown.AddListener(itemTouched);
        
        playTouchGuideView.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        playTouchGuideButton.onTouchDown.RemoveListener(itemTouched);
    }
}
