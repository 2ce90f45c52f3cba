/*
 * Maps the player's stored total EXP to an account level. The Levels table of 200 entries is built
 * once, on first use, with cumulative start and end EXP for each entry. GetLevel scans the table
 * for the band that contains a given total.
 */
using System;
using UnityEngine;

public static class UserLevelList
{
    public class Level
    {
        public int Index;
        public int EXP;
        public int ToNextEXP;
        public long TotalStartEXP;
        public long TotalEndEXP;

        /// <summary>
        /// Created on first read, so the preference key can use the Index set while the table is
        /// built.
        /// </summary>
        private GameBooleanPreference _RewardReceived;
        public GameBooleanPreference RewardReceived
        {
            get
            {
                if (_RewardReceived == null)
                {
                    _RewardReceived = new GameBooleanPreference("ULR" + Index, false);
                }
                return _RewardReceived;
            }
        }

        /// <summary>
        /// EXP earned inside this level. The stored total is a long, but the difference is cast to
        /// int.
        /// </summary>
        public int GetLevelEXP()
        {
            return (int)(UserLevelList.EXP.value - TotalStartEXP);
        }

    }

    private static Level[] _Levels;

    private static Level[] Levels
    {
        get
        {
            if (_Levels == null)
            {
                _Levels = new Level[200];
                _Levels[0] = new Level()
                {
                    EXP = 0,
                };
                for (int i = 1; i < _Levels.Length; i++)
                {
                    _Levels[i] = new Level()
                    {
                        EXP = 1000
                    };
                }
                // Running total: level 0 costs 0 and every later level costs 1000, so level i
                // starts at i*1000 and ends at (i+1)*1000.
                long totalEXP = 0;
                for (int i = 0; i < _Levels.Length; i++)
                {
                    _Levels[i].Index = i;
                    totalEXP += _Levels[i].EXP;
                    _Levels[i].TotalStartEXP = totalEXP;
                    if (i < _Levels.Length - 1)
                    {
                        _Levels[i].TotalEndEXP = _Levels[i].TotalStartEXP + _Levels[i + 1].EXP;
                        _Levels[i].ToNextEXP = _Levels[i + 1].EXP;
                    }
                    else
                    {
                        // The last level (start 199000) has an empty band and a ToNextEXP of 0.
                        _Levels[i].TotalEndEXP = _Levels[i].TotalStartEXP;
                        _Levels[i].ToNextEXP = 0;
                    }
                }
                // Level 0's reward is marked as received each time the table is built.
                _Levels[0].RewardReceived.value = true;
            }
            return _Levels;
        }
    }

    public static GameLongPreference EXP = new GameLongPreference("EXP", 0);

    public static Level GetLevel()
    {
        return GetLevel(EXP.value);
    }

    /// <summary>
    /// Returns the level whose [start, end) band holds EXP; for example, 2500 gives index 2. Any
    /// value that falls in no band, including 199000 and above, goes to the last level.
    /// </summary>
    public static Level GetLevel(long EXP)
    {
        int i;
        for (i = 0; i < Levels.Length; i++)
        {
            if (EXP >= Levels[i].TotalStartEXP && EXP < Levels[i].TotalEndEXP)
                return Levels[i];
        }
        return Levels[Levels.Length - 1];
    }
}
