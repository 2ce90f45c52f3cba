using UnityEngine;

/// <summary>
/// Keeps the owned count of each chest type in PlayerPrefs, keyed by "chest" plus the chest index.
/// </summary>
public static class ShopChestPref
{
    static string chestKey = "chest";

    public static int getChest(int ID)
    {
        return PlayerPrefs.GetInt(chestKey + ID, 0);
    }

    public static void addChest(int ID, int add)
    {
        // The count never drops below zero: adding -1 to a count of 0 leaves 0.
        PlayerPrefs.SetInt(chestKey + ID, Mathf.Max(getChest(ID) + add, 0));
        PlayerPrefs.Save();
    }
}
