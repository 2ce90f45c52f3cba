/*
 * Drives one weapon card in the shop. Awake fills in the name, price and stats from
 * WeaponPref.weapons[WeaponID], and updateUI shows either the locked view or the owned view. The
 * card handles buy, equip and video-trial buttons. Because ownership and the equipped weapon live
 * in PlayerPrefs, every card is refreshed after a change. When enabled, a card may scroll its
 * ScrollRect to centre itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponItemController : MonoBehaviour
{		
	public WeaponItemController instance;
	public int WeaponID;

	private RectTransform _rectTransform;
	public RectTransform rectTransform {
		get {
			if (_rectTransform == null)
				_rectTransform = GetComponent<RectTransform> ();
			return _rectTransform;
		}
	}

	private WeaponPref.WeaponProperty property;

	private Transform lockedView, enabledView;
	void Awake() {
		instance = this;
		// WeaponID must be a valid index into WeaponPref.weapons before Awake runs.
		property = WeaponPref.weapons [WeaponID];

		transform.Find ("Name").GetComponentInChildren<Text> ().text = property.name;

		var weaponImage = Resources.Load ("img_"+property.resourceName, typeof(Sprite)) as Sprite;

		lockedView = transform.Find ("Locked");
		enabledView = transform.Find ("Enabled");

		lockedView.Find("Buy/Cost").GetComponentInChildren<Text>(true).text = property.price + "";

		var infoView = transform.Find ("Info");

		infoView.Find ("Damage/Value/Image").GetComponent<Image> ().fillAmount = property.damage;
		infoView.Find ("Delay/Value").GetComponentInChildren<Text> ().text = property.delayDescribe;
		infoView.Find ("Power/Value").GetComponentInChildren<Text> ().text = property.superDamageDescribe;
	}

	// Use this for initialization
	void Start ()
	{
		// The GameObject is renamed to match the first string given to MyAdManager below. That
		// call also passes the method name buyCallback and the weapon index as text, in the form
		// buyCallback parses.
		name = "WeaponItemController";
		updateUI ();

		MyAdManager.loadReward ("WeaponItemController", "buyCallback", MyAdManager.rewardId, ""+ property.index);
	}

	void OnEnable() {
		// A PreferWeaponID of zero or more picks which card centres itself; otherwise the equipped
		// weapon's card does.
		if (ShopCoinController.PreferWeaponID >= 0) {
			if (ShopCoinController.PreferWeaponID == property.index)
				StartCoroutine (setAtView ());
		} else {
			if (property.isActive ()) {
				StartCoroutine (setAtView ());
			}
		}
		updateUI ();
	}

	IEnumerator setAtView() {
		var scrollRect = GetComponentInParent<ScrollRect> ();
		var scrollRectTransform = scrollRect.GetComponent<RectTransform> ();

		// All points are in world space, so the item, viewport and content can be compared
		// directly.
		var myCenter = transform.TransformPoint (rectTransform.rect.center);
		var viewCenter = scrollRect.transform.TransformPoint (scrollRectTransform.rect.center);
		var viewMin = scrollRect.transform.TransformPoint (scrollRectTransform.rect.min);
		var viewMax = scrollRect.transform.TransformPoint (scrollRectTransform.rect.max);

		var content = scrollRect.content.GetComponent<RectTransform> ();

		var contentMin = content.TransformPoint (content.rect.min);
		var contentMax = content.TransformPoint (content.rect.max);

		// The shift moves the item's centre to the view's centre, clamped so the content never
		// moves past its own edge. For example, with the item 300 units left of centre and the
		// content reaching only 120 units past the view's left side, the content moves right by
		// 120.
		var shift = viewCenter - myCenter;

		if (shift.x >= 0) {
			shift.x = Mathf.Min (shift.x, viewMin.x - contentMin.x);
		} else 
		{
			shift.x = - Mathf.Min (Mathf.Abs (shift.x), contentMax.x - viewMax.x);
		}
			
		scrollRect.content.transform.position = new Vector3 (scrollRect.content.transform.position.x + shift.x, 
			scrollRect.content.transform.position.y, 
			scrollRect.content.transform.position.z);
		
		yield return null;
	}
	void updateUI() {
		if (property.isTakeOwn()) {
			lockedView.gameObject.SetActive (false);
			enabledView.gameObject.SetActive (true);

			var mark = enabledView.Find ("ActiveMark");
			var button = enabledView.Find ("ActiveButton");
			var useButton = enabledView.Find ("Using Button");

			// Only the equipped weapon shows its mark and Using button; other owned weapons show
			// the button that equips them.
			mark.gameObject.SetActive (property.isActive());
			button.gameObject.SetActive (!property.isActive());
			useButton.gameObject.SetActive (property.isActive ());
		} else {
			lockedView.gameObject.SetActive (true);
			enabledView.gameObject.SetActive (false);
		}
	}
		
	public void buyButtonClicked() {
		Debug.Log ("buyButtonClicked");
		// A successful buy also equips the weapon, refreshes the coin views and sets the shop's
		// changedWeapon flag. This card must sit under a ShopCoinController.
		if (property.buy ()) {
			
			property.setActive ();
			CoinViewController.UpdateUIAll (0, 0.6f);
			var shopCoin = GetComponentInParent<ShopCoinController>();
			shopCoin.changedWeapon = true;
			updateUIAll();
			ShopCoinController.ItemBuySound ();	
			GlobalFunction.PushEvent("Success Weapon "+property.resourceName);
		} else {
			GlobalFunction.PushEvent("Fail Weapon "+property.resourceName);

			YesNoPopup.ShowPopup ("金币不足", 
				"观看视频\n体验武器?", 
				new string[]{ "取消", "确认" }, new System.Action<int>((int ID)=>{
					if (ID == 1){
						Debug.Log("video");
						// One reward video: buyCallback grants the trial and loads the playing scene.
						GlobalFunction.itemVideoRewardAds(()=>{
						},(bool success)=>{
							if (success){
								MyAdManager.showReward ("WeaponItemController", "buyCallback", MyAdManager.rewardId, ""+ property.index);
							}
						});
					}
				}));
		}
	}	
	public void buyCallback(string index) {
		// The index string is the one passed in Start and in showReward.
		WeaponPref.TrialWeapon = int.Parse(index);
		GameSceneManager.playingScene();
	}
	IEnumerator destroyiTween(GameObject gameObject, float time) {
		yield return new WaitForSecondsRealtime(time);
		// After a realtime wait of time seconds, removes every iTween component on the object.
		var iTweens = gameObject.GetComponents<iTween>();
		foreach (var iTween in iTweens) {
			GameObject.Destroy (iTween);
		}
	}

	public void activeButtonClicked() {
		property.setActive ();
		// Refreshing every card clears the mark from the previously equipped weapon.
		updateUIAll ();
		GetComponentInParent <ShopCoinController>().changedWeapon = true;
	}

	public void trialButtonClicked() {
		GlobalFunction.itemVideoRewardAds(()=>{
		},(bool success)=>{
			if (success){
				GameSceneManager.trialScene (WeaponID, 0);
			}
		});
	}
	private void updateUIAll() {
		var items = FindObjectsOfType<WeaponItemController> ();
		foreach (var item in items) {
			item.updateUI ();
		}
	}
}
