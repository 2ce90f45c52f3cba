/*
 * Supplies the coin-pack catalogue, built on first access and cached. Each item's OnBuySuccess
 * grants that item's coins, removes ads, turns on auto power and adds one buy-coins achievement.
 * setCoinInformation stores a catalogue in PlayerPrefs as JSON.
 */
using UnityEngine;

public static class ShopCoinPref {

	static string coinInformationKey = "CoinInformation";



	/// <summary>
	/// Starts as an empty delegate, so invoking it needs no null check even with no subscribers.
	/// </summary>
	public static System.Action onCoinValueChanged = delegate() {
	};

	static GlobalCoinFunction.ShopCoinInformation _coinsInformation;
	public static GlobalCoinFunction.ShopCoinInformation coinsInformation{
		get{
			if (_coinsInformation == null) {
				_coinsInformation = getCoinsInformation ();
			}
			return _coinsInformation;
		}
	}

	public static GlobalCoinFunction.ShopCoinInformation getCoinsInformation(){

		GlobalCoinFunction.ShopCoinInformation information = null;

		// information is always null at this point, so the catalogue is always built from the list
		// below.
		if (information == null || information.items == null) {
			// BestPriceIndex 7 and MostPopularIndex 1 index into items: the last pack and the
			// second pack.
			information = new GlobalCoinFunction.ShopCoinInformation(){BestPriceIndex = 7, MostPopularIndex = 1, items = new GlobalCoinFunction.ShopCoinItem[]{
					new GlobalCoinFunction.ShopCoinItem(){ProductID = "arrowmaster.coin1", coin = 1000, freecoin = 0, price = "0.99"},
					new GlobalCoinFunction.ShopCoinItem(){ProductID = "arrowmaster.coin2", coin = 2500, freecoin = 250, price = "1.99"},
					new GlobalCoinFunction.ShopCoinItem(){ProductID = "arrowmaster.coin3", coin = 7000, freecoin = 1000, price = "4.99"},
					new GlobalCoinFunction.ShopCoinItem(){ProductID = "arrowmaster.coin4", coin = 15000, freecoin = 3000, price = "9.99"},
					new GlobalCoinFunction.ShopCoinItem(){ProductID = "arrowmaster.coin5", coin = 32000, freecoin = 8000, price = "19.99"},
					new GlobalCoinFunction.ShopCoinItem(){ProductID = "arrowmaster.coin6", coin = 50000, freecoin = 15000, price = "29.99"},
					new GlobalCoinFunction.ShopCoinItem(){ProductID = "arrowmaster.coin7", coin = 90000, freecoin = 30000, price = "49.99"},
					new GlobalCoinFunction.ShopCoinItem(){ProductID = "arrowmaster.coin8", coin = 200000, freecoin = 80000, price = "99.99"},
				}
			};

			for (int i = 0; i < information.items.Length; i++) {
				// Copying i gives each closure its own index; a for-loop variable is shared, so
				// without the copy every handler would see the final value 8.
				int index = i;
				information.items [index].OnBuySuccess = delegate() {
					// Reads through the cached property, e.g. index 2 adds 7000 coins.
					GamePref.addCoin (coinsInformation.items [index].coin);
					RemoveAdsPref.RemoveAds();
					PowerButtonPref.SetAuto(true);
					ArchievementList.instance.addBuyCoinsAchievement(1);
				};
			}
		}
		return information;
	}

	public static void setCoinInformation(GlobalCoinFunction.ShopCoinInformation information){
		PlayerPrefs.SetString (coinInformationKey, JsonUtility.ToJson (information));
		PlayerPrefs.Save ();
	}
}
