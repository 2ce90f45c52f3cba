/*
 * Stores a single string under the PlayerPrefs key "day" and reads it back.
 */
using UnityEngine;

public class GiftPrefs : MonoBehaviour
{
	public static string key_day = "day";

	public static void setDay(string day)
	{
		PlayerPrefs.SetString(key_day, day);
	}

	public static string getDay()
	{
		return PlayerPrefs.GetString(key_day);
	}
}
