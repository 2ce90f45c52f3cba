/*
 * Holds the fixed shop weapon table and the PlayerPrefs state around it. One key stores the
 * equipped weapon's index, and each weapon's ownership is a flag under the owned prefix joined
 * with its resourceName. Weapon 0 is owned from the start. Since the equipped key defaults to 0,
 * weapon 0 stays equipped until another is chosen.
 */
using System;
using System.Linq;
using UnityEngine;

public static class WeaponPref
{
	public class WeaponProperty {
		public string resourceName = "";
		public string name;
		public string delayDescribe;
		public string superDamageDescribe;
		public int index = 0;
		public int price = 0;
		public float damage = 0;

		public WeaponProperty(int index, string resourceName, string name, int price, float damage, string delayDescribe, string superDamageDescribe) {
			this.index = index;
			this.resourceName = resourceName;
			this.price = price;
			this.name = name;
			this.damage = damage;
			this.delayDescribe = delayDescribe;
			this.superDamageDescribe = superDamageDescribe;
		}

		public bool isActive() {
			// weaponActiveKey
			return PlayerPrefs.GetInt (weaponActiveKey, 0) == index;
		}
		public void setActive() {
			// weaponActiveKey
			PlayerPrefs.SetInt (weaponActiveKey, index);
			PlayerPrefs.Save ();
		}
		public bool isTakeOwn() {
			if (index == 0)
				return true;
			// weaponTakeOwnKey
			return PlayerPrefs.GetInt (weaponTakeOwnKey + resourceName, 0) == 1;
		}
		/// <summary>
		/// A free buy only marks the weapon owned. Otherwise coins must be at least price: with
		/// 5000 coins, a 3000 weapon is marked owned and 2000 coins remain; with 2999, nothing
		/// changes and false is returned.
		/// </summary>
		public bool buy(bool free = false) {
			if (free) {
				PlayerPrefs.SetInt (weaponTakeOwnKey + resourceName, 1);
				PlayerPrefs.Save ();
				return true;
			} else if (GamePref.getCoin () >= price) {
				PlayerPrefs.SetInt (weaponTakeOwnKey + resourceName, 1);
				GamePref.addCoin (-price);
				return true;
			} else
				return false;
		}
	}

	private static string weaponActiveKey = "WP.a";
	private static string weaponTakeOwnKey = "WP.t";

	/// <summary>
	/// Entries are ordered by their index, and WeaponItemController.WeaponID indexes straight into
	/// this array. Names and power texts come from GameLanguage when the class first initialises.
	/// </summary>
	public static WeaponProperty[] weapons = {
		new WeaponProperty(0, "Bowman", 			GameLanguage.getText("ShopWeaponArcherName"), 				0, 		0.5f, "", "x2 <color=#73d0de>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber")+"</color>"),
		new WeaponProperty(1, "Spearman", 			GameLanguage.getText("ShopWeaponSpearName"), 				3000, 		0.8f, "", "x2 <color=#73d0de>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage")+"</color>"),
		new WeaponProperty(2, "Snowboy", 			GameLanguage.getText("ShopWeaponSnowBallName"), 				7000, 		0.7f, "", "x2 <color=#73d0de>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber")+"</color>"),
		new WeaponProperty(3, "StickmanKnife", 		GameLanguage.getText("ShopWeaponKnifeName"), 				9000, 		0.6f, "", "x2 <color=#73d0de>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage")+"</color>"),
		new WeaponProperty(4, "StickmanBigArrow", 	GameLanguage.getText("ShopWeaponBigArrowName"), 				12000, 	0.8f, "", "x2 <color=#73d0de>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage")+"</color>"),
		new WeaponProperty(5, "StickmanMagicCard", 	GameLanguage.getText("ShopWeaponMagicCardName"), 			40000, 	0.6f, "", "x3 <color=#73d0de>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber")+"</color>"),
		new WeaponProperty(6, "StickmanAxe", 		GameLanguage.getText("ShopWeaponAxeName"), 					15000, 	0.8f, "", "x3 <color=#73d0de>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeNumber")+"</color>"),
		new WeaponProperty(7, "StickmanGrenade", 	GameLanguage.getText("ShopWeaponGrenadeName"), 				70000, 	1f, "", "x2 <color=#73d0de>"+GameLanguage.getText("ShopWeaponPropertyPowerTypeDamage")+"</color>")
	};

	public static int GetNextUseWeapon() {
		// Returns the equipped weapon's position in the table, or -1 when getCurrentActiveWeapon
		// returns null.
		return weapons.ToList ().IndexOf (getCurrentActiveWeapon ());
	}

	public static WeaponProperty getCurrentActiveWeapon() {
		foreach (var weapon in weapons) {
			if (weapon.isActive ())
				return weapon;
		}
		return null;
	}

	/// <summary>
	/// Starts at -1; buyCallback sets it to the chosen weapon's index just before loading the
	/// playing scene.
	/// </summary>
	public static int TrialWeapon = -1;
}
