using UnityEngine;

/// <summary>
/// Product list cached for the session on first use; setCoinInformation writes it out but
/// getCoinsInformation never reads it.
/// </summary>
public static class ShopCoinPref {

	static string coinInformationKey = "CoinInformation";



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

		// information is always null here, so the built-in list is always used.
		if (information == null || information.items == null) {
			information = new GlobalCoinFunction.ShopCoinInformation(){BestPriceIndex = 7, MostPopularIndex = 1, items = new GlobalCoinFunction.ShopCoinItem[]{

				}
			};

			for (int i = 0; i < information.items.Length; i++) {
				// Copies the index so each callback keeps its own value rather than the final loop
				// value.
				int index = i;
				information.items [index].OnBuySuccess = delegate() {
					// Reads the cached list, not the local one, so the amount comes from whatever
					// coinsInformation holds when the purchase succeeds.
					GamePref.addCoin (coinsInformation.items [index].coin);
					RemoveAdsPref.RemoveAds();
					PowerButtonPref.SetAuto(true);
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
