/*
 * Shows either the day label or the tick for one reward slot, never both.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardItemController : MonoBehaviour
{
    public Transform dayText;
    public Transform tick;

    void Start()
    {

    }

    public void setTick(bool tick)
    {
        dayText.gameObject.SetActive(!tick);
        this.tick.gameObject.SetActive(tick);
    }
}
