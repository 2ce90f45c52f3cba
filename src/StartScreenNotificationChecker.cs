/*
 * Runs the daily reward and rate-me checks on Start, then shows a start-screen notification only
 * after more than 30 unscaled seconds since the last one.
 */
using UnityEngine;

public class StartScreenNotificationChecker : MonoBehaviour
{
    void Start ()
    {
        DailyRewardController.checkDailyReward ();
        RateMeController.showRateMe ();
        float elapsed = Time.unscaledTime - StartSceneController.lastNotificationTime;
        if (elapsed > 30) {
            StartScreenNotificationController.ShowNotification ();
            StartSceneController.lastNotificationTime = Time.unscaledTime;
        }
    }
}
