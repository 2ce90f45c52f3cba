/*
 * Runs a timed "save me" menu that offers a revive for 500 coins, a rewarded advert, or a diamond
 * purchase. startUI resets state and starts a 10 second countdown wired to closeMenu. A successful
 * purchase goes through buyComplete, which stops the countdown, raises onBuyComplete and hides the
 * menu. If the countdown runs out, closeMenu hides it and raises onClose. buyCompleted keeps a
 * late countdown finish from also raising onClose.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class SaveMeMenuController : MonoBehaviour {
	public UnityEvent onBuyComplete;
	public UnityEvent onClose;
	private Animator anim;
	private CountdownController counter;
	bool buyCompleted;
	private ShopCoinController shopCoin;

    int coinCost = 500;

	bool requestingAdvert = false;

	void Awake () {
	}

	public void startUI () {
		gameObject.SetActive(true);
		// Cancels a pending delayed deactivation from an earlier buyComplete so it cannot hide the
		// menu that is being reopened.
		StopAllCoroutines();
		// count down
		Text countText = transform.Find("Panel/Time/Value").GetComponent<Text>();
		// Every old countdown on the label is destroyed and a new one added, so only one countdown
		// drives closeMenu.
		CountdownController[] comps = countText.GetComponents<CountdownController>();
		foreach (CountdownController comp in comps) {
			Destroy(comp);
		}
		counter = countText.gameObject.AddComponent<CountdownController>();
		counter.duration = 10;
		counter.onCountFinish = new UnityEvent();
		counter.onCountFinish.AddListener(closeMenu);
		counter.resetTime(0);

		if (anim == null) {
			anim = GetComponent<Animator>();
		}
		anim.SetBool("show", true);

		buyCompleted = false;
		raycastTarget(true);
		// Button Ads
		Button videoAdsButton = transform.Find("Panel/VideoButton").GetComponent<Button>();
		// Check internet connection
		videoAdsButton.interactable = false;
		StartCoroutine(checkInternetConnection((isConnected) => {
			if (isConnected) {
				videoAdsButton.interactable = true;
			}
		}));

	}

	IEnumerator checkInternetConnection(Action<bool> action) {
		WWW www = new WWW("http://google.com");
		yield return www;
		// Any request error, whatever its cause, counts as no connection.
		if (www.error != null) {
			action(false);
		} else {
			action(true);
		}
	}
	public void buyByCoin () {
		if (GamePref.getCoin() >= coinCost) {
			// The cost is deducted before buyComplete and the coin views refresh afterwards, so
			// they count from the old displayed total to the reduced one.
			GamePref.addCoin(-coinCost);
			buyComplete();
			updateCoinUI();
		} else {
			notEnoughCoin();
		}
	}

	public void buyByAds () {
		requestingAdvert = true;
		UnityEvent action = new UnityEvent();
		action.AddListener(buyByAdsComplete);
		UnityEvent actionFailed = new UnityEvent();
		actionFailed.AddListener(buyByAdsFailed);
		// The countdown is stopped and loses its closeMenu listener, so the menu cannot close
		// while the ad plays. buyByAdsFailed restarts it and attaches the listener again.
		counter.stop = true;
		counter.onCountFinish = new UnityEvent();
		GlobalFunction.saveMeRequest(action,actionFailed);
	}

	public void buyByAdsComplete () {
		requestingAdvert = false;
		buyComplete();
	}
	
	public void buyByAdsFailed () {
		requestingAdvert = false;
		// Restarts the countdown with a fresh 10 second duration and reattaches closeMenu after a
		// failed ad.
		counter.duration = 10;
		counter.resetTime(0);
		counter.stop = false;
		counter.onCountFinish = new UnityEvent();
		counter.onCountFinish.AddListener(closeMenu);
	}

	public void buyComplete () {
		buyCompleted = true;
		anim.SetBool("show", false);
		counter.stop = true;
		// Swapping in an empty event detaches closeMenu, so a countdown finishing later does
		// nothing.
		counter.onCountFinish = new UnityEvent();
		// A coroutine cannot start on an inactive object, so an inactive menu is turned off at
		// once. Otherwise it waits 1 s, which gives the hide animation started above time to play.
		if (!gameObject.activeInHierarchy || !gameObject.activeSelf) {
			gameObject.SetActive(false);
		} else {
			StartCoroutine(deactiveGameObject(1f));
		}
		onBuyComplete.Invoke();
		raycastTarget(false);
	}
	IEnumerator deactiveGameObject (float delay) {
		yield return new WaitForSeconds(delay);
		gameObject.SetActive(false);
	}
	 
	public void closeMenu () {
		// After a purchase the menu is already closing through buyComplete, so onClose must not
		// fire as well.
		if (buyCompleted) {
			// do nothing
		} else {
			gameObject.SetActive(false);
			counter.onCountFinish = new UnityEvent();
			counter.stop = true;
			onClose.Invoke();
			raycastTarget(false);
		}
	}
	void updateCoinUI() {
		CoinViewController[] coins = GameObject.FindObjectsOfType<CoinViewController>();
		foreach (CoinViewController coin in coins) {
			coin.updateUI(0,0.6f);
		}
	}

	public void notEnoughCoin () {
		if (shopCoin == null) {
			shopCoin = GameObject.Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
		}
		shopCoin.show(1);
	}

	void raycastTarget (bool isEnable) {
		// Turns raycast blocking on or off for every Text and Image below the menu, including
		// inactive ones, except those carrying ChangeExclude.
		Text[] texts = GetComponentsInChildren<Text>(true);
		foreach (Text txt in texts) {
			if (txt.GetComponent<ChangeExclude>() == null) {
				txt.raycastTarget = isEnable;
			}
		}
		Image[] images = GetComponentsInChildren<Image>(true);
		foreach (Image img in images) {
			if (img.GetComponent<ChangeExclude>() == null) {
				img.raycastTarget = isEnable;
			}
		}
	}

	public void AlwaysReviveButton () {
		// On success the revive finishes like any other purchase, and an event is pushed for
		// either outcome.
		GlobalFunction.PurchaseDiamondRevive(delegate(bool success) {
            if(success) {
                buyComplete();
                GlobalFunction.PushEvent("Success Diamond Revive");
            } else {
                GlobalFunction.PushEvent("Fail Diamond Revive");
            }
        });
	}
}
