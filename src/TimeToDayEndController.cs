/*
 * Shows the time left until local midnight in the first child Text, refreshed every second by
 * InvokeRepeating from Start, with updates skipped while inactive in the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimeToDayEndController : MonoBehaviour
{
    private Text _text;
    private Text text
    {
        get
        {
            if (_text == null)
            {
                _text = GetComponentInChildren<Text>();
            }
            return _text;
        }
    }

    void Start()
    {
        InvokeRepeating("UpdateView", 0f, 1f);
    }

    public void UpdateView()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        DateTime todayEnd = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(1);
        DateTime now = DateTime.Now;
        TimeSpan timeToDayEnd = todayEnd.Subtract(now);
        // Hours is unpadded while minutes and seconds use two digits, so 5 h 3 min 9 s shows as
        // 5:03:09.
        text.text = string.Format("{0:D}:{1:D2}:{2:D2}", timeToDayEnd.Hours, timeToDayEnd.Minutes, timeToDayEnd.Seconds);
    }
}
