/*
 * Wraps one PlayerPrefs key as a bool stored as 1 or 0; any other stored number reads false. A
 * missing key gives defaultValue, and each write saves PlayerPrefs at once.
 */
using UnityEngine;

public class GameBooleanPreference
{
    private string key;
    private bool defaultValue;

    public GameBooleanPreference(string key, bool defaultValue = false)
    {
        this.key = key;
        this.defaultValue = defaultValue;
    }

    public bool value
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

    public bool getValue()
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public void setValue(bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
