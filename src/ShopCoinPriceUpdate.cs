/*
 * Fills each pack row's coin and price text from the catalogue. It then registers one handler on
 * ShopCoinPref.onCoinValueChanged that redraws the rows with their free-coin bonus. items must be
 * in catalogue order, and the catalogue needs at least as many entries as items.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinPriceUpdate : MonoBehaviour {

	public Transform[] items;
	// Use this for initialization
	void Start () {
		UpdatePrice ();
	}

	public void UpdatePrice()
	{
		// The handlers of the last refresh are replaced by this one's.
		ShopCoinPref.onCoinValueChanged -= onCoinValueChanged;
		// Clearing the local delegate before rebuilding it stops repeated calls from piling up
		// duplicate handlers.
		onCoinValueChanged = null;
		for(int i = 0; i < items.Length; i++){
			Transform item = items [i];
			GlobalCoinFunction.ShopCoinItem ShopCoinItem = ShopCoinPref.coinsInformation.items [i];
			Text coin = item.Find ("Preview/NumberOfCoin").GetComponentInChildren<Text> ();
			Text price = item.Find ("Preview/Cost").GetComponent<Text> ();

			int numberOfCoin = ShopCoinItem.coin;
			int numberFreeCoin = 0;
			// numberFreeCoin is 0 here, so the first draw shows only the coin count; the bonus
			// appears only when the handler runs.
			if (numberFreeCoin > 0) {
				if (numberFreeCoin < numberOfCoin) {
					coin.text = CoinViewController.CoinToString (numberOfCoin) + "<color=#02FE2BFF><size=25>+" + numberFreeCoin + "</size></color>";
				} else {
					coin.text = CoinViewController.CoinToString (numberOfCoin) + "<color=#02FE2BFF><size=20>+" + numberFreeCoin + "</size></color>";
				}
			} else {
				coin.text = CoinViewController.CoinToString (numberOfCoin);
			}

			price.text = ShopCoinItem.price + " $";


			// The null checks skip destroyed views.
			onCoinValueChanged += delegate() {
				if(this != null && coin != null && price != null){
					numberFreeCoin = ShopCoinItem.freecoin;
					if (numberFreeCoin > 0) {
						// A bonus smaller than the coin count uses size 25, otherwise size 20;
						// e.g. 2500 coins with a 250 bonus uses 25.
						if (numberFreeCoin < numberOfCoin) {
							coin.text = CoinViewController.CoinToString (numberOfCoin) + "<color=#02FE2BFF><size=25>+" + numberFreeCoin + "</size></color>";
						} else {
							coin.text = CoinViewController.CoinToString (numberOfCoin) + "<color=#02FE2BFF><size=20>+" + numberFreeCoin + "</size></color>";
						}
					} else {
						coin.text = CoinViewController.CoinToString (numberOfCoin);
					}
					price.text = ShopCoinItem.price + " $";
				}
			};

		}
		// One combined delegate is subscribed, so UpdatePrice and OnDestroy can remove it in one
		// step.
		ShopCoinPref.onCoinValueChanged += onCoinValueChanged;
	}

	System.Action onCoinValueChanged;

	void OnDestroy () {
		ShopCoinPref.onCoinValueChanged -= onCoinValueChanged;
	}
}
