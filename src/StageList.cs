/*
 * Defines the stage levels and the medal rules for scoring them. The levels property builds the
 * table once, on first access: two hand-set opening levels, then 200 generated ones, each given
 * its index and a stored score. A level's ScoreMedalRange thresholds turn a score into a
 * LevelMedal. GameMedal maps that medal to display text, a color string, a sprite loaded from
 * Resources, and an EXP reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameMedal
{
    public enum LevelMedal
    {
        None, Silver, Golden, Diamond, Master
    }

    public static string GetMedalName(LevelMedal medal)
    {
        switch (medal)
        {
            case LevelMedal.None:
                return "";
            case LevelMedal.Silver:
                return "白银";
            case LevelMedal.Golden:
                return "黄金";
            case LevelMedal.Diamond:
                return "钻石";
            // Master is handled by the default branch.
            default:
                return "Headshot Master";
        }
    }

    /// <summary>
    /// Returns a six-digit hex color string; Master uses the default branch.
    /// </summary>
    public static string GetMedalColor(LevelMedal medal)
    {
        switch (medal)
        {
            case LevelMedal.None:
                return "000000";
            case LevelMedal.Silver:
                return "000000";
            case LevelMedal.Golden:
                return "000000";
            case LevelMedal.Diamond:
                return "0051C1";
            default:
                return "C10000";
        }
    }

    public static Sprite GetMedalImage(LevelMedal medal)
    {
        // The sprite path is built from the enum name, for example Medal_Golden, so renaming an
        // enum member also changes which resource it loads.
        return Resources.Load<Sprite>("Medal_" + medal.ToString());
    }

    /// <summary>
    /// None gives no reward; each higher medal adds 150 EXP.
    /// </summary>
    public static int GetRewardEXP(LevelMedal medal)
    {
        switch (medal)
        {
            case LevelMedal.Silver:
                return 150;
            case LevelMedal.Golden:
                return 300;
            case LevelMedal.Diamond:
                return 450;
            case LevelMedal.Master:
                return 600;
            default:
                return 0;
        }
    }
}

public static class StageList
{
    public class Level
    {
        public int Index;
        public string ResourceName;
        /// <summary>
        /// Holds five ascending thresholds. getMedal reads only entries 1 to 4; GenerateLevel
        /// always sets entry 0 to 0.
        /// </summary>
        public int[] ScoreMedalRange;

        public int NumberOfBot;

        public bool isTwoStickman = true;
        public bool isMove = true;

        public AutomaticSpawnController.RandomStickmanParameter[] StickmanScoreRange;

        /// <summary>
        /// Stored best score for this level, created by Init from Index, with a default of -2.
        /// </summary>
        public GameIntegerPreference Score;

        public void Init()
        {
            Score = new GameIntegerPreference("LS"+ Index, -2);
        }

        /// <summary>
        /// Each threshold is an exclusive upper bound for the medal below it. With 3 bots the range
        /// is {0,3,4,5,6}: a score of 2 gives None, 4 gives Golden, and 6 or more gives Master.
        /// </summary>
        public GameMedal.LevelMedal getMedal(int Score)
        {
            if (Score < ScoreMedalRange[1])
            {
                return GameMedal.LevelMedal.None;
            }
            else if (Score < ScoreMedalRange[2])
            {
                return GameMedal.LevelMedal.Silver;
            }
            else if (Score < ScoreMedalRange[3])
            {
                return GameMedal.LevelMedal.Golden;
            }
            else if (Score < ScoreMedalRange[4])
            {
                return GameMedal.LevelMedal.Diamond;
            }
            return GameMedal.LevelMedal.Master;
        }

        public Transform GetPrefab()
        {
            return Resources.Load<Transform>(ResourceName);
        }

        /// <summary>
        /// Returns a neighbouring level, clamped to the ends of the list, so asking past the last
        /// level returns the last level again.
        /// </summary>
        public Level GetLevel(int Offset)
        {
            int TargetIndex = this.Index + Offset;
            if (TargetIndex < 0)
            {
                return levels[0];
            }
            else if (TargetIndex >= levels.Length)
            {
                return levels[levels.Length - 1];
            }
            return levels[TargetIndex];
        }
    }

    private static Level[] _levels;

    public static Level[] levels
    {
        get
        {
            if (_levels == null)
            {
                List<Level> _list = new List<Level>();

                Level _level0 = GenerateLevel(0, 3);
                _level0.isTwoStickman = false;
                _level0.isMove = false;
                // One spawn band covers every score, with all of the weight on the first stickman
                // type.
                _level0.StickmanScoreRange = new AutomaticSpawnController.RandomStickmanParameter[] {
                    new AutomaticSpawnController.RandomStickmanParameter(){ScoreRange=new Vector2Int(0,int.MaxValue),StickmanRatio=new RandomArray(new float[]{ 100,0,0,0,0,0,0,0 }) },
                };
                _list.Add(_level0);

                Level _level1 = GenerateLevel(1, 5);
                _level1.isTwoStickman = false;
                _level1.isMove = false;
                // Two score bands, one for scores 0 to 3 and one for 3 to 5, each with its own
                // stickman type weights.
                _level1.StickmanScoreRange = new AutomaticSpawnController.RandomStickmanParameter[] {
                    new AutomaticSpawnController.RandomStickmanParameter(){ScoreRange=new Vector2Int(0,3),StickmanRatio=new RandomArray(new float[]{ 100,100,0,100,0,0,0,0 }) },
                    new AutomaticSpawnController.RandomStickmanParameter(){ScoreRange=new Vector2Int(3,5),StickmanRatio=new RandomArray(new float[]{ 0,0,100,0,0,0,0,0 }) },
                };
                _list.Add(_level1);

                // Generated levels get indexes 2 to 201 and 6 to 205 bots, so the list holds 202
                // levels.
                for (int i = 0; i < 200; i++)
                {
                    _list.Add(GenerateLevel(i + 2, 6 + i));
                }

                _levels = _list.ToArray();

                // Index is set here because GenerateLevel leaves it at 0. Init must run after it,
                // since the score preference key is built from Index.
                for (int i = 0; i < _levels.Length; i++)
                {
                    _levels[i].Index = i;
                    _levels[i].Init();
                }

                // Only when level 0's score still has its -2 default is it moved to -1, which sets
                // it apart from the untouched levels.
                if (_levels[0].Score.value == -2)
                {
                    _levels[0].Score.value = -1;
                }

            }
            return _levels;
        }
    }

    /// <summary>
    /// Builds one level from its bot count. Silver needs NumberOfBot, Master needs twice that, and
    /// Golden and Diamond sit at 50% and 80% between them, floored. With 6 bots this gives
    /// {0,6,9,9,12`}; because the Golden and Diamond marks are equal, a score of 9 already earns
    /// Diamond.
    /// </summary>
    private static Level GenerateLevel(int Index, int NumberOfBot)
    {
        Level _level = new Level();
        // Resource names count from 1: index 0 loads GameLevel_1.
        _level.ResourceName = "GameLevel_" + (Index + 1);
        _level.NumberOfBot = NumberOfBot;

        int SilverScore = _level.NumberOfBot;
        int MasterScore = _level.NumberOfBot * 2;

        _level.ScoreMedalRange = new int[] {
            0,
            SilverScore,
            Mathf.FloorToInt(Mathf.Lerp(SilverScore,MasterScore,0.5f)),
            Mathf.FloorToInt(Mathf.Lerp(SilverScore,MasterScore,0.8f)),
            MasterScore
        };

        return _level;
    }

    /// <summary>
    /// Stored index of the last played level, 0 when unset.
    /// </summary>
    public static GameIntegerPreference LastPlayLevel = new GameIntegerPreference("LastPlayLevel", 0);
}
