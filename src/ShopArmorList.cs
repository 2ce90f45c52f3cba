/*
 * Holds the armor catalog and each armor's saved state, all in PlayerPrefs. The catalog is read
 * once from a JSON string and cached in armors. When nothing, or fewer than 11 entries, is saved,
 * it falls back to a built-in list; updateArmorsInformation writes a new list and clears the
 * cache. Each Armor gets an ArmorPref keyed by its ID that stores the purchase time in
 * milliseconds, the ads watched and the trial count; an armor is owned while the seconds since
 * that purchase are under expiryTime. The chosen armor is saved as an array index, while a trial
 * armor lives only in static fields and overrides it in GetNextUseArmor.
 */
using System;
using System.Linq;
using UnityEngine;

public static class ShopArmorList
{
	[Serializable]
	public class Armor
	{
		public int index = 0;
		public string ID;
		public string name;
		public string resourcesImage;
		public string animationImage;
		public string SkillDescription;
		public float boostHealth = 0f;
		/// <summary>
		/// Seconds an armor stays owned after buy; float.MaxValue keeps an entry owned for good.
		/// </summary>
		public float expiryTime = 0f;
		public int price = 0;
		public int DiamondPrice = 0;
		/// <summary>
		/// Ads that must be watched to earn this armor; 0 means there is no ad route.
		/// </summary>
		public int video = 0;
		/// <summary>
		/// Store price as text, e.g. "2.99"; both UpdateUI and getIAPInfo parse it.
		/// </summary>
		public string IAP;
		/// <summary>
		/// A fixed sale price; when it is empty or only zeros and dots, getIAPInfo computes one
		/// from IAPSale.
		/// </summary>
		public string Saled_IAP;
		/// <summary>
		/// Percent off the IAP price; 0 and 100 both mean no sale is shown.
		/// </summary>
		public float IAPSale = 0;

		/// <summary>
		/// Not public, so JsonUtility leaves it out of the saved catalog; it is created on first
		/// access.
		/// </summary>
		private ArmorPref _pref;

		public ArmorPref pref
		{
			get
			{
				// The key is the ID plus "pref", e.g. "santa" gives "santapref", with ads under
				// "santapref_ads" and trials under "santapref_trial".
				if (_pref == null)
					_pref = new ArmorPref(ID + "pref");

				return _pref;
			}
		}

		public bool isHasBought()
		{
			return pref.getUsedTime() < (expiryTime);
		}

		public Sprite getImage()
		{
			return Resources.Load<Sprite>(resourcesImage);
		}

		public ShopCharacterAnimationImageController getAnimationImage()
		{
			return Resources.Load<ShopCharacterAnimationImageController>(animationImage);
		}

		public string getPrefabResourcesName()
		{
			// For example, ID "santa" gives "Stickman_santa".
			return "Stickman_" + ID;
		}

		public StickmanArcherCharacter prefab()
		{
			return Resources.Load<StickmanArcherCharacter>(getPrefabResourcesName());
		}

		public IAPSaleInfo getIAPInfo()
		{
			// Treats a Saled_IAP of only zeros and dots as unset: "0.00" becomes "0 00", loses its
			// outer zeros and trims to empty.
			if (Saled_IAP == null || Saled_IAP.Trim().Length == 0 || Saled_IAP.Replace('.', ' ').Trim('0').Trim().Length == 0)
			{
				// P1 is the share of the price kept, e.g. an IAPSale of 30 gives 70.
				float P1 = Mathf.Clamp(100 - IAPSale, 0, 100);
				float fIAP = 0f;
				// An IAP that does not parse leaves fIAP at 0.
				float.TryParse(IAP, out fIAP);

				float percentage = 0;
				string pric = IAP;

				// Keeping all or none of the price both report the IAP string unchanged.
				if (P1 == 0)
				{
					percentage = 0;
					pric = IAP;
				}
				else if (P1 == 100)
				{
					percentage = 100;
					pric = IAP;
				}
				else
				{
					// Example with IAP "2.99" at IAPSale 30: price 2.093 rounds to 2; 2*2=4
					// differs from 6, so 2 stays; p is 67, P rounds to the nearest multiple of 5,
					// giving 65; 2 becomes 1.99 and the percentage is 35.
					float price = fIAP * (P1 / 100);
					float tmpPrice = Mathf.Round(price);


					// If the rounded sale price is within half a unit of the full price, it drops
					// to one below the rounded full price; "0.99" at 30 gives 0 here, which is
					// lifted to 1 below.
					if (Mathf.RoundToInt(tmpPrice * 2) == Mathf.RoundToInt(fIAP * 2))
						tmpPrice = Mathf.RoundToInt(fIAP) - 1;

					if (tmpPrice == 0)
						tmpPrice = 1;

					// Above 50, the sale price snaps to a multiple of 5.
					if (tmpPrice > 50)
						tmpPrice = Mathf.RoundToInt(tmpPrice / 5) * 5;

					int p = Mathf.RoundToInt(tmpPrice / fIAP * 100);
					int P = Mathf.RoundToInt(p / 5f) * 5;

					// Whole prices end in .99, e.g. 2 becomes 1.99.
					if (tmpPrice % 1 == 0)
						tmpPrice = tmpPrice - 0.01f;

					// Percent off is reported to the nearest 5; for "0.99" at 30, 1 against 0.99
					// gives p 101 and P 100, so 0 is reported.
					percentage = Mathf.Clamp(100 - P, 0, 100);
					pric = tmpPrice.ToString();
				}
				return new IAPSaleInfo
				{
					SalePercentage = percentage,
					OldPrice = IAP,
					SalePrice = pric
				};
			}
			else
				return new IAPSaleInfo
				{
					SalePercentage = IAPSale,
					OldPrice = IAP,
					SalePrice = Saled_IAP
				};
		}
	}

	[Serializable]
	public class ArmorPref
	{
		private string key;

		public ArmorPref(string key)
		{
			this.key = key;
		}

		public int getAds()
		{
			return PlayerPrefs.GetInt(key + "_ads", 0);
		}

		public void addAds(int add)
		{
			// Reads and then writes, saving at once.
			PlayerPrefs.SetInt(key + "_ads", getAds() + add);
			PlayerPrefs.Save();
		}

		public float getBuyTime()
		{
			long nowTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
			// Converts stored milliseconds to seconds; with nothing stored, the default "-1" gives
			// -0.001.
			float returnTime = System.Int64.Parse(PlayerPrefs.GetString(key, "-1")) / 1000.0f;
			return returnTime;
		}

		public float getUsedTime()
		{
			long nowTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
			// Milliseconds of local time, on the same scale buy writes. With nothing stored, "-1"
			// makes this span the whole calendar, far above any finite expiryTime.
			long leftTime = nowTime - System.Int64.Parse(PlayerPrefs.GetString(key, "-1"));
			// A stored time later than now returns Int64.MaxValue, which is larger than any finite
			// expiryTime, so the armor counts as not owned; float.MaxValue is still larger.
			if (leftTime < 0)
			{
				return System.Int64.MaxValue;
			}
			else
			{
				// For example, a purchase 90000 ms ago gives 90.
				float returnTime = leftTime / 1000.0f;
				return returnTime;
			}
		}

		public int getTrialTimes()
		{
			return PlayerPrefs.GetInt(key + "_trial", 0);
		}

		public void setTrialTimes(int times)
		{
			PlayerPrefs.SetInt(key + "_trial", times);
			PlayerPrefs.Save();
		}

		public void buy()
		{
			long nowTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
			// Overwrites any earlier time, so buying again restarts the expiry window.
			PlayerPrefs.SetString(key, nowTime.ToString());
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The saved catalog: JsonUtility writes and reads objects only, not a bare array.
	/// </summary>
	[Serializable]
	class ArmorArray
	{
		public Armor[] value;
	}

	public class IAPSaleInfo
	{
		public float SalePercentage;
		public string OldPrice;
		public string SalePrice;
	}


	public static string currentArmorKey = "currentArmor";
	private static string armorsInformationKey = "ArmorsInformation";

	private static Armor[] _armors;
	/// <summary>
	/// Loaded on first read and kept until updateArmorsInformation clears it.
	/// </summary>
	public static Armor[] armors
	{
		get
		{
			if (_armors == null)
				_armors = getArmorsInformation();

			return _armors;
		}
	}

	/// <summary>
	/// -1 means there is no trial armor.
	/// </summary>
	private static int TrialWeaponID = -1;
	private static bool inTrial = false;

	public static int GetNextUseArmor()
	{
		// A trial armor overrides the saved choice until UpdateWeaponTrial clears inTrial.
		if (inTrial && TrialWeaponID >= 0)
			return TrialWeaponID;
		else
			return PlayerPrefs.GetInt(currentArmorKey, 0);
	}

	public static Armor getCurrentArmor()
	{
		int ID = PlayerPrefs.GetInt(currentArmorKey, 0);
		// A zero, negative or out-of-range saved index falls back to the first armor.
		if (ID == 0 || ID <= 0 || ID >= armors.Length)
			return armors[0];
		else if (armors[ID].pref.getUsedTime() < armors[ID].expiryTime)
			return armors[ID];
		else
		{
			// If the saved armor is no longer owned, the owned armor with the highest coin price
			// is returned. OrderBy keeps array order for ties, so the later one wins. The saved
			// index itself is not rewritten.
			var weaponCanbuy = armors.Where(armor => (armor.pref.getUsedTime() < armor.expiryTime)).ToArray();

			if (weaponCanbuy.Length > 0)
			{
				return weaponCanbuy.OrderBy(armor => armor.price).LastOrDefault();
			}
			else
				return armors[0];
		}
	}

	public static void setCurrentArmor(int ID)
	{
		// Saved at once; getCurrentArmor still falls back if this armor is not owned.
		PlayerPrefs.SetInt(currentArmorKey, ID);
		PlayerPrefs.Save();
	}

	public static Armor[] getArmorsInformation()
	{
		// The default "{}" parses to an ArmorArray whose value is null, which selects the built-in
		// list.
		var armorString = PlayerPrefs.GetString(armorsInformationKey, "{}");
		Armor[] armorInfo = JsonUtility.FromJson<ArmorArray>(armorString).value;
		// A shorter saved list is replaced by the built-in list. Its display text comes from
		// GameLanguage at load time and stays cached with the list.
		if (armorInfo == null || armorInfo.Length < 11)
			armorInfo = new Armor[]
			{
				new Armor
				{
					// In the built-in list, the first entry never expires and costs nothing, so
					// the armors[0] fallback in getCurrentArmor is an owned armor.
					index = 0,
					ID = "none",
					name = GameLanguage.getText("CharacterNormalName"),
					resourcesImage = "armor_none_image",
					animationImage = "Normal Animation Image",
					SkillDescription = GameLanguage.getText("CharacterNormalSkill"),
					boostHealth = 0,
					expiryTime = float.MaxValue,
					price = 0,
					video = 0,
					DiamondPrice = 0,
					IAP = "0.00",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 1,
					ID = "santa",
					name = GameLanguage.getText("CharacterSantaName"),
					resourcesImage = "armor_santa_image",
					animationImage = "Santa Animation Image",
					SkillDescription = GameLanguage.getText("CharacterSantaSkill"),
					boostHealth = 10,
					expiryTime = 31536000,
					price = 7500,
					video = 0,
					DiamondPrice = 0,
					IAP = "0.99",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 2,
					ID = "xcap",
					name = GameLanguage.getText("CharacterXCapName"),
					resourcesImage = "armor_xcap_image",
					animationImage = "X-cap Animation Image",
					SkillDescription = GameLanguage.getText("CharacterXCapSkill"),
					boostHealth = 12,
					expiryTime = 31536000,
					price = 9000,
					video = 20,
					DiamondPrice = 0,
					IAP = "0.00",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 3,
					ID = "witch",
					name = GameLanguage.getText("CharacterWitchName"),
					resourcesImage = "armor_witch_image",
					animationImage = "Witch Animation Image",
					SkillDescription = GameLanguage.getText("CharacterWitchSkill"),
					boostHealth = 15,
					expiryTime = 31536000,
					price = 0,
					video = 0,
					DiamondPrice = 500,
					IAP = "2.99",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 4,
					ID = "chevalier",
					name = GameLanguage.getText("CharacterChevalierName"),
					resourcesImage = "armor_chevalier_image",
					animationImage = "Chevalier Animation Image",
					SkillDescription = GameLanguage.getText("CharacterChevalierSkill"),
					boostHealth = 20,
					expiryTime = 31536000,
					price = 30000,
					video = 0,
					DiamondPrice = 0,
					IAP = "3.99",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 5,
					ID = "cowboy",
					name = GameLanguage.getText("CharacterCowboyName"),
					resourcesImage = "armor_cowboy_image",
					animationImage = "Cowboy Animation Image",
					SkillDescription = GameLanguage.getText("CharacterCowboySkill"),
					boostHealth = 30,
					expiryTime = 31536000,
					price = 40000,
					video = 40,
					DiamondPrice = 0,
					IAP = "0.00",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 6,
					ID = "viking",
					name = GameLanguage.getText("CharacterVikingName"),
					resourcesImage = "armor_viking_image",
					animationImage = "Viking Animation Image",
					SkillDescription = GameLanguage.getText("CharacterVikingSkill"),
					boostHealth = 40,
					expiryTime = 31536000,
					price = 80000,
					video = 0,
					DiamondPrice = 0,
					IAP = "8.99",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 7,
					ID = "zombie",
					name = GameLanguage.getText("CharacterZombieName"),
					resourcesImage = "armor_zombie_image",
					animationImage = "Zombie Animation Image",
					SkillDescription = GameLanguage.getText("CharacterZombieSkill"),
					boostHealth = 50,
					expiryTime = 31536000,
					price = 0,
					video = 0,
					DiamondPrice = 1200,
					IAP = "9.99",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 8,
					ID = "spiderman",
					name = GameLanguage.getText("CharacterSpidermanName"),
					resourcesImage = "armor_spiderman_image",
					animationImage = "Spiderman Animation Image",
					SkillDescription = GameLanguage.getText("CharacterSpidermanSkill"),
					boostHealth = 60,
					expiryTime = 31536000,
					price = 130000,
					video = 120,
					DiamondPrice = 0,
					IAP = "0.00",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 9,
					ID = "ironman",
					name = GameLanguage.getText("CharacterIronmanName"),
					resourcesImage = "armor_ironman_image",
					animationImage = "Ironman Animation Image",
					SkillDescription = GameLanguage.getText("CharacterIronmanSkill"),
					boostHealth = 70,
					expiryTime = 31536000,
					price = 190000,
					video = 0,
					DiamondPrice = 0,
					IAP = "19.99",
					IAPSale = 0,
					Saled_IAP = ""
				},
				new Armor
				{
					index = 10,
					ID = "hulk",
					name = GameLanguage.getText("CharacterHulkName"),
					resourcesImage = "armor_hulk_image",
					animationImage = "Hulk Animation Image",
					SkillDescription = GameLanguage.getText("CharacterHulkSkill"),
					boostHealth = 80,
					expiryTime = 31536000,
					price = 200000,
					video = 0,
					DiamondPrice = 0,
					IAP = "20.99",
					IAPSale = 0,
					Saled_IAP = ""
				}
			};
		return armorInfo;
	}


	public static int getWeaponTrial()
	{
		return TrialWeaponID;
	}

	public static void setWeaponTrial(int weaponID)
	{
		TrialWeaponID = weaponID;
		// A negative ID turns the trial off.
		inTrial = (TrialWeaponID >= 0);
	}

	public static void UpdateWeaponTrial()
	{
		// Clears in two steps: the first call after setWeaponTrial ends the override but keeps the
		// ID for getWeaponTrial, and the next call resets the ID to -1.
		if (inTrial)
			inTrial = false;
		else
			TrialWeaponID = -1;
	}

	public static void updateArmorsInformation(Armor[] list)
	{
		// Uses the same 11-entry minimum as loading, so a short list is never saved.
		if (list == null || list.Length < 11)
			return;

		PlayerPrefs.SetString(armorsInformationKey, JsonUtility.ToJson(new ArmorArray() { value = list }));
		PlayerPrefs.Save();
		// The next read of armors loads the saved catalog.
		_armors = null;
	}
}
