using System;
using UnityEngine;

/// <summary>
/// Per-level counters. They are NonSerialized, so each run starts them at zero rather than at
/// inspector values.
/// </summary>
public class LevelPlayingScoreManager : MonoBehaviour
{
    [System.NonSerialized]
    public int Score;
    [System.NonSerialized]
    public int KilledStickman;
    [System.NonSerialized]
    public int MaxKillStreak;
    [System.NonSerialized]
    public int CurrentKillStreak;
    [System.NonSerialized]
    public int ShotArrow;
    [System.NonSerialized]
    public int HitArrow;
    [System.NonSerialized]
    public int HeadShot;


    void Start()
    {
    }

    /// <summary>
    /// Arrows that hit a stickman, in percent of those shot; 0 when no arrow was shot.
    /// </summary>
    public int GetHitRate()
    {
        return ShotArrow == 0 ? 0 : Mathf.RoundToInt(((float)HitArrow / ShotArrow) * 100f);
    }
}
