/*
 * Stores a long in one PlayerPrefs key as its decimal string, because PlayerPrefs has no long
 * type. The default is held as a string so a missing key parses back to it through
 * FuncStr.parseLong.
 */
using UnityEngine;

public class GameLongPreference
{
    private string key;
    private string defaultValue;

    public GameLongPreference(string key, long defaultValue = 0L)
    {
        this.key = key;
        this.defaultValue = defaultValue.ToString();
    }

    public long value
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

    public long getValue()
    {
        return FuncStr.parseLong(
            PlayerPrefs.GetString(key, defaultValue)
        );
    }

    public void setValue(long value)
    {
        PlayerPrefs.SetString(key, value.ToString());
        PlayerPrefs.Save();
    }
}
