/*
 * Shows how many of one consumable item the player holds, read from ItemPref by the type string,
 * and switches the slot between showing that count and showing a price. It refreshes on Start, on
 * every OnEnable, and whenever ItemPanelController.UpdateItemNumber calls it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemNumberCountController : MonoBehaviour
{
	public string type;

	// Use this for initialization
	void Start ()
	{
		UpdateNumberCount ();
	}

	void OnEnable() {
		UpdateNumberCount ();
	}

	public void UpdateNumberCount() {
		var cost = transform.Find ("PriceLayout");
		var number = transform.Find ("Number");
		// Inactive children are searched as well, because the Number object is switched off
		// whenever the count is zero.
		var numberText = number.GetComponentInChildren<Text> (true);
		
		int count = 0;
		// Matching ignores case. A type that matches none of the four leaves count at 0, so the
		// price is shown.
		if (type.Equals ("health", StringComparison.OrdinalIgnoreCase)) {
			count = ItemPref.getHealthItem ();
		} else if (type.Equals ("superdamage", StringComparison.OrdinalIgnoreCase)) {
			count = ItemPref.getSuperDamageItem ();
		} else if (type.Equals ("shield", StringComparison.OrdinalIgnoreCase)) {
			count = ItemPref.getShieldItem ();
		} else if (type.Equals ("freeze", StringComparison.OrdinalIgnoreCase)) {
			count = ItemPref.getFreezeItem ();
		}
		numberText.text = count + "";
		if (count > 0) {
			cost.gameObject.SetActive (false);
			number.gameObject.SetActive (true);
		} else {
			cost.gameObject.SetActive (true);
			number.gameObject.SetActive (false);
		}
	}
}
