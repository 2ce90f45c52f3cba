/*
 * Remembers one order string in PlayerPrefs. hasNew is true while nothing is stored or order()
 * differs from the stored string, and Renew stores the current order so hasNew turns false.
 */
using UnityEngine;

public class OrderPreference
{
    string key;
    System.Func<string> order;

    public OrderPreference(System.Func<string> order, string key)
    {
        this.order = order;
        this.key = key;
    }

    public bool hasNew()
    {
        string order = this.order();

        if (!PlayerPrefs.HasKey(key) ||
            !PlayerPrefs.GetString(key).Equals(order))
        {
            return true;
        }
        return false;
    }

    public void Renew()
    {
        PlayerPrefs.SetString(key, order());
        PlayerPrefs.Save();
    }
}
