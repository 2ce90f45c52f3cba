/*
 * Caches an int under key + "value", tagged with the order string from when it was stored under
 * key + "order". getValue calls newValue and stores the result whenever the value is missing or
 * order() now returns something else. If order() gave A when stored and now gives B, newValue runs
 * once, and its result is kept until order() changes again.
 */
using UnityEngine;

public class OrderIntegerPreference {
	System.Func<int> newValue;
	System.Func<string> order;

	string key;
	string valueKey;
	string orderKey;
	int defaultValue;

	public OrderIntegerPreference(System.Func<int> newValue, System.Func<string> order, string key, int defaultValue)
	{
		this.newValue = newValue;
		this.order = order;

		this.key = key;
		this.defaultValue = defaultValue;
		valueKey = key + "value";
		orderKey = key + "order";
	}

	public int getValue()
	{
		string order = this.order();

		if (!PlayerPrefs.HasKey(valueKey) || 
			!PlayerPrefs.GetString(orderKey).Equals(order))
		{
			UpdateValue(newValue(), order);

		}
		return PlayerPrefs.GetInt(valueKey, defaultValue);
	}
	
	void UpdateValue(int newValue, string order)
	{
		PlayerPrefs.SetInt(valueKey, newValue);
		PlayerPrefs.SetString(orderKey, order);
		PlayerPrefs.Save();
	}
}
