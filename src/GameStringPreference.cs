/*
 * Wraps one PlayerPrefs string key behind a value property. defaultValue, null unless given, is
 * the fallback passed for a missing key, and every write saves PlayerPrefs right away.
 */
using UnityEngine;

public class GameStringPreference
{
    private string key;
    private string defaultValue;

    public GameStringPreference(string key, string defaultValue = null)
    {
        this.key = key;
        this.defaultValue = defaultValue;
    }

    public string value
    {
        get
        {
            return getValue();
        }
        set
        {
            setValue(value);
        }
    }

    public string getValue()
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void setValue(string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
