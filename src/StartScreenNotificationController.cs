/*
 * Rotates start-screen notifications. A queue of indexes into Notifications is stored in
 * PlayerPrefs as JSON and sets the rotation order. ShowNotification walks that order starting
 * after the entry shown last, asks each entry for its count and shows the first one with a
 * positive count, passing a random index below that count. The last shown position lives only in
 * memory, so each run starts from the front.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public static class StartScreenNotificationController
{
    static string StartScreenNotificationKey = "SSN";

    static bool initialized = false;

    public static void InitNotification ()
    {
        if (!initialized) {
            initialized = true;
        }
    }

    /// <summary>
    /// JsonUtility can't serialize a bare array, so the queue is wrapped in an object with a value
    /// field.
    /// </summary>
    [Serializable]
    public class QueueArray
    {
        public int[] value;
    }

    public static int[] GetNotificationQueue ()
    {
        InitNotification ();
        // The default queue lists all six entries in declared order; a stored index outside
        // Notifications makes the lookup in ShowNotification throw.
        return JsonUtility.FromJson <QueueArray> (PlayerPrefs.GetString (StartScreenNotificationKey + "queue",
            "{\"value\":[0,1,2,3,4,5]}")).value;
    }

    public static void SetNotificationQueue (int[] queue)
    {
        PlayerPrefs.SetString (StartScreenNotificationKey + "queue",
            JsonUtility.ToJson (new QueueArray (){ value = queue }));
        // Saved at once; the new order applies from the next ShowNotification call.
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Position within the queue-mapped array, not an index into Notifications.
    /// </summary>
    static int lastShownIndex = -1;

    public static void ShowNotification ()
    {
        int[] queue = GetNotificationQueue ();
        NotificationInfo[] notificationArr = queue.Select (index => Notifications [index]).ToArray ();

        int last = lastShownIndex;
        // The search starts one past the last shown entry and checks Length - 1 candidates, so the
        // entry shown last time is never shown twice in a row. With nothing shown yet (lastShownIndex -1)
        // every entry is checked.
        for (int c = 1; c < notificationArr.Length + (last < 0 ? 1 : 0); c++) {
            // With six entries and last 4, i runs 5, 0, 1, 2, 3; with one entry that was already
            // shown, the loop has no candidates and nothing shows.
            int i = (lastShownIndex + c) % notificationArr.Length;
            int notificationCount = notificationArr [i].NotificationCount ();
            Debug.Log ("Show notification" + lastShownIndex + "_" + notificationCount);
            if (notificationCount > 0) {
                // Random.Range with ints excludes the upper bound, so the index lies in
                // 0..count-1; a count of 1 always gives 0.
                notificationArr [i].ShowNotification (UnityEngine.Random.Range (0, notificationCount));
                lastShownIndex = i;
                return;
            }
        }
        Debug.Log ("Show nothing");
    }

    //>0: show random
    //=0: don't show
    public static NotificationInfo[] Notifications = new[] {
        new NotificationInfo {  
            NotificationPrefKey = "N_SP",
            ShowNotification = delegate(int count) {
                SalePopupController.showSalePopup ();
            },
            NotificationCount =   delegate {
                // These yes/no entries return 1 or 0, so they only ever receive index 0.
                if (SalePopupController.isHasSale ()) {
                    return 1;
                } else {
                    return 0;
                }
            }
        },
        new NotificationInfo {  
            NotificationPrefKey = "N_RA",
            ShowNotification = delegate(int count) {
                RemoveAdsPopupController.ShowPopup ();
            },
            NotificationCount = delegate {
                if (!RemoveAdsPref.IsAdRemoved ()) {
                    return 1;
                } else {
                    return 0;
                }
            }
        },
        new NotificationInfo { 
            NotificationPrefKey = "N_BC",
            ShowNotification = delegate(int count) {
                BuyArmorNotificationController.ShowNotification ();
            },
            NotificationCount = delegate {
				return BuyArmorNotificationController.GetNotificationLength();
            }
        },
        new NotificationInfo { 
            NotificationPrefKey = "N_FP",
            ShowNotification = delegate(int count) {
                FreeVideoBenefitController.ShowNotification();
            },
            NotificationCount = delegate {
                if(FreeVideoBenefitController.isAvailable())
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        },
        new NotificationInfo { 
            NotificationPrefKey = "N_NC",
            ShowNotification = delegate(int count) {
                CharacterFreeTrialController.ShowNotification();
            },
            NotificationCount = delegate {
                // The count comes straight from CharacterFreeTrialController, so whatever value it
                // returns sets the range of the random index.
                return CharacterFreeTrialController.getNotificationCount();
            }
        },
        new NotificationInfo { 
            NotificationPrefKey = "N_DC",
            ShowNotification = delegate(int count) {
                DuplicateCoinNotificationController.ShowNotification();
            },
            NotificationCount = delegate {
                if(DuplicateCoinNotificationController.isNotificationAvailable()){
                    return 1;
                }else{
                    return 0;
                }
            }
        }
    };

    public class NotificationInfo
    {
        public int getCount ()
        {
            // Per-entry stored count, 0 when the key is absent.
            return PlayerPrefs.GetInt (NotificationPrefKey, 0);
        }

        public void setCount (int Count)
        {
            PlayerPrefs.SetInt (NotificationPrefKey, Count);
            PlayerPrefs.Save ();
        }

        public string NotificationPrefKey;
        /// <summary>
        /// Receives the random index chosen in ShowNotification.
        /// </summary>
        public Action<int> ShowNotification;
        /// <summary>
        /// Returning 0 or less makes ShowNotification skip the entry.
        /// </summary>
        public Func<int> NotificationCount;
    }

}
