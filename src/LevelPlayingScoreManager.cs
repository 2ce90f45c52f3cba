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
}
