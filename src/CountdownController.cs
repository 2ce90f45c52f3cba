/*
 * Counts a timer down from duration and shows it as text. Update subtracts frame time unless
 * stopped, and a coroutine repaints the label every 0.2 s of real time. At zero onCountFinish
 * fires and the component removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class CountdownController : MonoBehaviour {
    public float duration;
    public bool useTimeScale = true;
    public Text text;
    public UnityEvent onCountFinish = new UnityEvent();
    [System.NonSerialized]
    public bool stop = false;
    /// <summary>
    /// NaN marks the time as unset, so a resetTime call made before Start is kept rather than
    /// overwritten with duration.
    /// </summary>
    private float currentTime = float.NaN;
    /// <summary>
    /// The first two Update calls return without subtracting any time.
    /// </summary>
    private int jumpFrame = 2;

    void Awake(){
    }

    // Use this for initialization
    void Start () {
        if (text == null) {
            text = GetComponent<Text> ();
        }
        StartCoroutine(updateTime(0));
        if (float.IsNaN(currentTime))
        {
            currentTime = duration;
        }
        text.text = secondsToString(currentTime);
    }

    IEnumerator updateTime(float delay){
        yield return new WaitForSecondsRealtime(delay);
        if (!stop) {
            text.text = secondsToString(currentTime);
        }
        StartCoroutine(updateTime(0.2f));
    }

    // Update is called once per frame
    void Update () {
        if(jumpFrame > 0)
        {
            jumpFrame -= 1;
            return;
        }
        if (!stop) {
            currentTime -= (useTimeScale) ? Time.deltaTime : Time.unscaledDeltaTime;
            if (currentTime <= 0) {
                onCountFinish.Invoke ();
                Destroy (this);
            }
        }
	}

    public static string secondsToString(float time)
    {
        var span = System.TimeSpan.FromSeconds(time);
        string format;
        // Hours appear only from one hour up and then absorb whole days, e.g. 90000 s reads
        // 25:00:00.
        if (span.Hours == 0)
        {
            format = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
        }
        else
        {
            format = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Days * 24 + span.Hours, span.Minutes, span.Seconds);
        }
        return format;
    }

    public void resetTime(float latency = 0){
        currentTime = duration - latency;
    }

    public void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
