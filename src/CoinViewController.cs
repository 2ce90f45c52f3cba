/*
 * Shows the player's coin total in a Text and counts it up when the stored total grows. It also
 * opens the coin shop and offers static helpers that refresh, shake, format or parse every coin
 * view. CurrentCoin remembers the value on screen, and -1 means nothing has been shown yet.
 * updateUI tweens from that value to GamePref's value, and each tween step calls applyView.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class CoinViewController : MonoBehaviour {

    public Text text;
    TweenAction action;
	ShopCoinController shopCoin;
	 
    long CurrentCoin = -1;
	
	void Awake () {
		applyView(GamePref.getCoin());
	}
	
	void OnEnable() {
		// A tween left from before the object was disabled is destroyed so it cannot overwrite the
		// fresh value.
		if (action != null) {
			Destroy(action);
		}
		applyView(GamePref.getCoin());
	}
	public void updateUI (float delay = 0, float duration = 0.6f) {
		if (action != null) {
            Destroy(action);
		}
		// With nothing shown yet, the start value equals the target, so the tween does not
		// animate.
		long currentCoin = CurrentCoin < 0 ? GamePref.getCoin() : CurrentCoin;
		long newCoin = GamePref.getCoin();
		action = TweenAction.addTweenAction(gameObject,(value)=>{
			applyView(Mathf.RoundToInt(value));
		}, new Vector2(currentCoin,newCoin),currentCoin >= newCoin ? 0 : duration);

    }

    public void applyView(long coin){
        if (text == null)
        {
            // The Text is found lazily, including inactive children, when none was assigned.
            text = GetComponentInChildren<Text>(true);
        }
        text.text = CoinToString(coin);
        CurrentCoin = coin;
    }
	public void showShopCoin () {
		shop().show(1);
	}
	public void showWeapons () {
		shop().show(0);
	}

	public void showArmor () {
		shop().show(3);
	}

	// One shop per view, made on first use and reused afterwards.
	ShopCoinController shop () {
		if (shopCoin == null) {
			shopCoin = GameObject.Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
		}
		return shopCoin;
	}

	public static void UpdateUIAll (float delay = 0, float duration = 0.6f) {
		// Only active CoinViewController objects are found and refreshed.
		CoinViewController[] coinViews = GameObject.FindObjectsOfType<CoinViewController>();
		foreach (CoinViewController coinView in coinViews) {
			coinView.updateUI(delay, duration);
		}
	}

	public static void NotEnoughCoinAll () {
		foreach (CoinViewController coinView in GameObject.FindObjectsOfType<CoinViewController>()) {
			iTween.ShakePosition(coinView.gameObject, new Vector2(8, 8), 0.5f);
		}
	}

	public static string CoinToString (long value) {
		string display = value.ToString();
		// From 10000 up, the number gets the current culture's group separators, for example 12345
		// becomes "12,345" under en-US. Smaller values stay plain.
		if(value >= 10000)
			display = string.Format("{0:N0}",value);
		return display;
	}
	public static long StringToCoin(string str) {
        // Removes every character except ASCII letters, digits, spaces and hyphens, so group
        // separators such as commas are stripped before parsing.
        Regex rgx = new Regex("[^a-zA-Z0-9 -]");
		return FuncStr.parseLong(rgx.Replace(str, ""));
	}
}
