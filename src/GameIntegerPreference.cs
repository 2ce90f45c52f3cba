/*
 * Wraps one PlayerPrefs int key behind a value property. Reads fall back to defaultValue, which is
 * public and can be changed after construction, and each write saves.
 */
using UnityEngine;

public class GameIntegerPreference
{
    private string key;
    public int defaultValue;

    public GameIntegerPreference(string key, int defaultValue = 0)
    {
        this.key = key;
        this.defaultValue = defaultValue;
    }

    public int value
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

    public int getValue()
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void setValue(int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
