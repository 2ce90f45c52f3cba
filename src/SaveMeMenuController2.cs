/*
 * Runs a second version of the timed "save me" menu, where the revive costs 10 diamonds or a
 * rewarded advert. The same 10 second countdown is wired to closeMenu, and buyCompleted again
 * keeps a late countdown finish from raising onClose. This version has no connectivity check, and
 * after a purchase it deactivates after 0.3 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class SaveMeMenuController2 : MonoBehaviour {
	public UnityEvent onBuyComplete;
	public UnityEvent onClose;
	private Animator anim;
	private CountdownController counter;
	public Text DiamondNumber;
	bool buyCompleted;
	int diamondCost = 10;
	bool requestingAdvert = false;

	void Awake () {
		// Writes the diamond cost into its label once, so DiamondNumber must be assigned before
		// Awake runs.
		DiamondNumber.text = diamondCost.ToString();
	}

	public void startUI () {
		gameObject.SetActive(true);
		// Stops a pending 0.3 s deactivation from a previous purchase before the menu is shown
		// again.
		StopAllCoroutines();
		// count down
		Text countText = transform.Find("Panel/Time/Value").GetComponent<Text>();
		// Old countdown components are removed so a single fresh countdown owns closeMenu.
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
	}
	public void buyByDiamond () {
		if (GamePref.getDiamond() >= diamondCost) {
			// Diamonds are deducted first, and then every diamond display is refreshed. If the
			// player is short, each display is told to show a "not enough" reaction instead.
			GamePref.addDiamond(-diamondCost);
			buyComplete();
			DiamondController.UpdateUIAll(0, 0.6f);
		} else {
			DiamondController.NotEnoughDiamondAll();
		}
	}

	public void buyByAds () {
		requestingAdvert = true;
		UnityEvent action = new UnityEvent();
		action.AddListener(buyByAdsComplete);
		UnityEvent actionFailed = new UnityEvent();
		actionFailed.AddListener(buyByAdsFailed);
		// Keeps the menu open while the ad runs. buyByAdsFailed restarts the count and reattaches
		// closeMenu.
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
		// Restarts the countdown at a full 10 seconds with closeMenu attached again after a failed
		// advert.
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
		// The empty event detaches closeMenu so an expiring countdown cannot close the menu a
		// second time.
		counter.onCountFinish = new UnityEvent();
		// Inactive objects cannot run coroutines, so an inactive menu is deactivated at once. An
		// active one waits 0.3 s so the hide animation can play.
		if (!gameObject.activeInHierarchy || !gameObject.activeSelf) {
			gameObject.SetActive(false);
		} else {
			StartCoroutine(deactiveGameObject(0.3f));
		}
		onBuyComplete.Invoke();
		raycastTarget(false);
	}
	IEnumerator deactiveGameObject (float delay) {
		yield return new WaitForSeconds(delay);
		gameObject.SetActive(false);
	}
	 
	public void closeMenu () {
		// Once a purchase is complete, a countdown finish is ignored.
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
	void raycastTarget (bool isEnable) {
		// Toggles raycasts on all Text and Image descendants, including inactive ones, while
		// leaving any with ChangeExclude untouched.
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
}
