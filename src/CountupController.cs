/*
 * Counts elapsed time upward and shows it as mm:ss text. Update adds scaled or unscaled frame time
 * unless stopped, and a coroutine repaints the label every 0.2 seconds. resetTime restarts from an
 * offset and stopCount freezes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CountupController : MonoBehaviour {
    public Text text;
    public bool useTimeScale = true;
    [System.NonSerialized]
    public float currentTime = float.NaN;
    [System.NonSerialized]
    public bool stop = false;

    void Awake() {
        // A value assigned before Awake is kept; otherwise counting starts at zero.
        if (float.IsNaN(currentTime)) {
            currentTime = 0;
        }
    }

    // Use this for initialization
    void Start () {
        StartCoroutine(updateTime(0));
        text.text = secondsToString(currentTime);
    }

    IEnumerator updateTime(float delay) {
        yield return new WaitForSeconds(delay);
        if (!stop) {
            text.text = secondsToString(currentTime);
        }
        StartCoroutine(updateTime(0.2f));
    }
	
	// Update is called once per frame
	void Update () {
        if (stop) {
            return;
        }
        currentTime += (useTimeScale)? Time.deltaTime: Time.unscaledDeltaTime;
	}

	public static string secondsToString(float time)
	{
		var span = System.TimeSpan.FromSeconds(time);
		// Minutes wrap at 60 and hours are not shown, so 3700 s reads 01:40.
		return string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
	}

	public void resetTime(float latency = 0){
        currentTime = latency;
        stop = false;
    }
    public void stopCount() {
        stop = true;
    }
}
