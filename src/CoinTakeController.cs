/*
 * Shows a collected-coin popup: on start it adds the value to the saved coin total and the scene's
 * counter, pops the label in with iTween, flies it to the coin display's image after a delay and
 * destroys itself on arrival.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinTakeController : MonoBehaviour
{

    public int cost = 10;

    // Use this for initialization
    void Start()
    {
        transform.Find("number").GetComponent<Text>().text = cost.ToString();
        GamePref.addCoin(cost);
        FindObjectOfType<PlayingSceneController>().collectedCoin += cost;
        transform.localScale = new Vector2(0, 0);

        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "x", 1,
            "y", 1,
            "z", 1,
            "easeType", "linear",
            "time", 0.1f
        ));

        var viewController = FindObjectOfType<CoinViewController>();
        var latency = 0.7f;
        var duration = 0.7f;
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "position", viewController.transform.GetComponentInChildren<Image>().transform.position,
            "easeType", "linear",
            "time", duration,
            "delay", latency
        ));
        // Receives latency + duration = 1.4 s, the same moment the popup is destroyed.
        viewController.updateUI(latency + duration, .6f);
        Destroy(this.gameObject, latency + duration);
    }
}
