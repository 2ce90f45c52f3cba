/*
 * Stores counts of four consumable items in PlayerPrefs, each 5 when nothing has been saved. Each
 * add method reads the count, adds the given amount (negative to spend), writes the result and
 * saves at once.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ItemPref
{
    public static string healthKey = "healthItem";
    public static string superdamageKey = "superdamageItem";
    public static string shieldKey = "shieldItem";
    public static string freezeKey = "freezeItem";

    public static int getHealthItem()
    {
        return PlayerPrefs.GetInt(healthKey, 5);
    }
    public static void addHealthItem(int add)
    {
        // Mathf.Max with one argument returns that value, so the stored count is just the sum;
        // e.g. 5 plus -1 stores 4.
        PlayerPrefs.SetInt(healthKey, Mathf.Max(getHealthItem() + add));
        PlayerPrefs.Save();
    }

    public static int getSuperDamageItem()
    {
        return PlayerPrefs.GetInt(superdamageKey, 5);
    }
    public static void addSuperDamageItem(int add)
    {
        PlayerPrefs.SetInt(superdamageKey, Mathf.Max(getSuperDamageItem() + add));
        PlayerPrefs.Save();
    }

    public static int getShieldItem()
    {
        return PlayerPrefs.GetInt(shieldKey, 5);
    }
    public static void addShieldItem(int add)
    {
        PlayerPrefs.SetInt(shieldKey, Mathf.Max(getShieldItem() + add));
        PlayerPrefs.Save();
    }

    public static int getFreezeItem()
    {
        return PlayerPrefs.GetInt(freezeKey, 5);
    }
    public static void addFreezeItem(int add)
    {
        PlayerPrefs.SetInt(freezeKey, Mathf.Max(getFreezeItem() + add));
        PlayerPrefs.Save();
    }
}
