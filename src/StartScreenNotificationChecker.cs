using UnityEngine;

public class StartScreenNotificationChecker : MonoBehaviour
{
    void Start ()
    {
        DailyRewardController.checkDailyReward ();
        RateMeController.showRateMe ();
        // Unscaled time keeps the cooldown running during pause or slowed time scale.
        float current = Time.unscaledTime;
        float deltalTime = current - StartSceneController.lastNotificationTime;
        // At most one start-screen notification per 30 seconds of unscaled time across scene
        // loads, kept in StartSceneController.lastNotificationTime.
        if (deltalTime > 30) {
            StartScreenNotificationController.ShowNotification ();
            StartSceneController.lastNotificationTime = Time.unscaledTime;
        }
    }
}
