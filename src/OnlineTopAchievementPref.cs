/*
 * Holds a private requested flag and a nested Achieve type carrying a coin amount.
 */
using UnityEngine;

public static class OnlineTopAchievementPref
{
    private static bool requested = false;

    public class Achieve
    {
        public int coin;
    }
}
