/*
 * Stores a long under one PlayerPrefs key as EncryptString.Encrypt of its decimal text. Reads pass
 * the stored string through Decrypt, then FuncStr.parseLong. The default is held as a decimal
 * string, and every write saves PlayerPrefs immediately.
 */
using UnityEngine;

public class GameLongPreferenceEncrypt
{
    private string key;
    private string defaultValue;

    public GameLongPreferenceEncrypt(string key, long defaultValue = 0L)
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
            EncryptString.Decrypt(
                PlayerPrefs.GetString(key, defaultValue)
            )
        );
    }

    public void setValue(long value)
    {
        PlayerPrefs.SetString(key,
            EncryptString.Encrypt(value.ToString()));
        PlayerPrefs.Save();
    }
}
