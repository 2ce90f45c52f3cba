/*
 * Wraps one PlayerPrefs float key behind a value property. Reads fall back to defaultValue when
 * the key is missing, and every write saves PlayerPrefs immediately.
 */
using UnityEngine;

public class GameFloatPreference
{
    private string key;
    private float defaultValue;

    public GameFloatPreference(string key, float defaultValue = 0f)
    {
        this.key = key;
        this.defaultValue = defaultValue;
    }

    public float value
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

    public float getValue()
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public void setValue(float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }
}
