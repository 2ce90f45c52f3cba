/*
 * Runs the shop window. show brings it to front, activates one panel and disables that panel's
 * tab. A touched coin pack starts a purchase through GlobalFunction; on success the pack's
 * first-buy flag is stored, prices refresh, a sound plays, coin views update and a coin flies from
 * the pack to the coin icon. close either destroys the window or hides it, ignoring closes within
 * 0.5 s of show and resetting the scene after a weapon change. When ads are not removed, enabling
 * calls showAds(false) and disabling calls showAds(true).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;

public class ShopCoinController : MonoBehaviour {

	public Transform coinIcon;

	public CollectedCoinController collectedCoinSimulate;
	TextValueCountTo valueCount;

	public UnityEvent onCoinAdd = new UnityEvent();

	[System.NonSerialized]
	public bool changedWeapon;

	/// <summary>
	/// Shared by all instances; -1 means no preference, and show clears any other value two frames
	/// later.
	/// </summary>
	public static int PreferWeaponID = -1;
	public ShopCoinPriceUpdate priceUpdate;
	public AudioSource audioSource;
	public Transform[] Panels;
	public Button[] Tabs;

	public AudioClip MuaVang;
	public ShopCoinPriceUpdate PriceUpdater;
	static AudioClip ItemBuyClip ;
	/// <summary>
	/// The clip is loaded once into the static field and reused on later calls.
	/// </summary>
	public static void ItemBuySound(){
		if (ItemBuyClip == null) {
			ItemBuyClip = Resources.Load<AudioClip> ("mua vat pham");
		}
		SoundController.i.AudioSource.PlayOneShot (ItemBuyClip);
	}
	public void BuyCoinSound(){
		
		SoundController.i.AudioSource.PlayOneShot (MuaVang);
	}
	// Use this for initialization
	Transform lastTouchButton;
	void Start () {
		this.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);

		// Searches inactive children too, replacing whatever was assigned in the inspector.
		priceUpdate = GetComponentInChildren<ShopCoinPriceUpdate> (true);
		collectedCoinSimulate.gameObject.SetActive (false);
	}

	public void TouchButton(Transform data){
		// The pack index is the touched transform's position in PriceUpdater.items, which must
		// follow the order of ShopCoinPref's items; a transform missing from the list gives -1.
		int ButtonID = PriceUpdater.items.ToList().IndexOf(data);
		// Stored so addCoin can start the coin flight from this button.
		lastTouchButton = data.transform;
		UnityEvent completionEvent = new UnityEvent ();
		completionEvent.AddListener (delegate() {


		});
		GlobalFunction.purchase (ButtonID, delegate(bool success) {
			if(success)
			{
				bool isFirstBuy = !ShopCoinFirstBuyController.isIDHadBought(ButtonID);
				GlobalCoinFunction.ShopCoinItem item = ShopCoinPref.coinsInformation.items[ButtonID];
				int coinByItemInfo = item.coin;
				int giftCoinInfo = 0;
				if(isFirstBuy)
				{
					ShopCoinFirstBuyController.setIDHadBought(ButtonID);

				}
				priceUpdate.UpdatePrice();
				audioSource.Play();
				addCoin (coinByItemInfo+giftCoinInfo);


				// Logs the pack index and price, e.g. "Success 2_4.99" for the third pack.
				GlobalFunction.PushEvent("Success "+ ButtonID + "_" + item.price );
			}
			else{
				bool isFirstBuy = !ShopCoinFirstBuyController.isIDHadBought(ButtonID);
				GlobalCoinFunction.ShopCoinItem item = ShopCoinPref.coinsInformation.items[ButtonID];
				GlobalFunction.PushEvent("Fail "+ ButtonID + "_" + item.price );
			}
		});
	}

	public void addCoin(int numberOfCOin)
	{
		CoinViewController CoinView = FindObjectOfType (typeof(CoinViewController) ) as CoinViewController;
		if (CoinView != null) {
			CoinView.updateUI (0, 0.6f);
		}
		// The first view found animates at once, then every view animates again after a 1.5 s
		// delay.
		CoinViewController.UpdateUIAll (1.5f, 0.6f);
		onCoinAdd.Invoke ();

		// Copies the inactive template under the shop; Start keeps the template itself hidden.
		CollectedCoinController collectedCoin = Instantiate (collectedCoinSimulate.transform, this.transform, false).GetComponent<CollectedCoinController>();
		// Needs TouchButton to have run first; the flight starts at the touched pack's "Preview"
		// child.
		Transform buttonPosition = lastTouchButton.Find ("Preview");
		collectedCoin.collectedCoinAnimation
		(
			collectedCoin.transform,
			buttonPosition
			, coinIcon,1.2f,0.4f,0.7f
				, true
		);
	}
	public void close(){
		if (DestroyOnClose) {
			Destroy (gameObject);
		} else {
			// A close within 0.5 s of show is ignored: shown at 10.2 s and closed at 10.5 s gives
			// 0.3, so the shop stays open. Windows set to destroy on close skip this guard.
			float time = Time.realtimeSinceStartup - lastShowTime;
			if (time < 0.5f) {
				return;
			}

			gameObject.SetActive (false);

			// The scene is reset once per weapon change, then the flag is cleared.
			if (changedWeapon) {
				GameSceneManager.resetCurrentScene ();
				changedWeapon = false;
			}
		}
	}
	[System.NonSerialized]
	public bool DestroyOnClose;
	float lastShowTime = 0;
	public void show(int id=1){

		CoinViewController.UpdateUIAll (0, 0.6f);

		// Moving to the last sibling draws the shop above its siblings.
		transform.SetAsLastSibling ();

		// Panels and Tabs are paired by index, so Tabs needs at least as many entries as Panels;
		// null entries are skipped. The chosen tab is made non-interactable and all others
		// interactable.
		for (int i = 0; i < Panels.Length; i++) {
			
			if (i == id) {
				if (Panels [i] != null) {
					Panels [i].gameObject.SetActive (true);
				}
				if (Tabs [i] != null) {
					Tabs [i].interactable = false;
				}

			} else {
				if (Panels [i] != null) {
					Panels [i].gameObject.SetActive (false);
				}
				if (Tabs [i] != null) {
					Tabs [i].interactable = true;
				}
			}
		}

		// Recorded for close's 0.5 s guard.
		lastShowTime = Time.realtimeSinceStartup;
		gameObject.SetActive (true);

		// PreferWeaponID is cleared two frames later, giving panels enabled by this show time to
		// read it; the coroutine starts once the shop is active.
		if (PreferWeaponID >= 0) {

			StartCoroutine (
				UniGOFunc.JumpFrame (
					delegate() {
						PreferWeaponID = -1;
					}, 2
				)
			);
		}
	}


	void OnEnable(){
		if (!RemoveAdsPref.IsAdRemoved()) {
			GlobalFunction.showAds (false);
		}
	}
	void OnDisable(){
		if (!RemoveAdsPref.IsAdRemoved()) {
			GlobalFunction.showAds (true);
		}
	}

	/// <summary>
	/// Uses the same panel and tab loop as show, without bringing the window to front, refreshing
	/// coin views or recording the time.
	/// </summary>
	public void switchTab(int id=1){

		for (int i = 0; i < Panels.Length; i++) {

			if (i == id) {
				if (Panels [i] != null) {
					Panels [i].gameObject.SetActive (true);
				}
				if (Tabs [i] != null) {
					Tabs [i].interactable = false;
				}

			} else {
				if (Panels [i] != null) {
					Panels [i].gameObject.SetActive (false);
				}
				if (Tabs [i] != null) {
					Tabs [i].interactable = true;
				}
			}
		}
	}

}
