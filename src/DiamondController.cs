/*
 * Shows the player's diamond total from GamePref in a child Text and animates it toward new totals
 * through a TextValueCountTo added at Start. It opens one shared shop window on a chosen tab and
 * shakes itself when diamonds run short. The static helpers apply an update or a shake to every
 * active instance in the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DiamondController : MonoBehaviour {

	private Text _textNumber;
	/// <summary>
	/// Looks up the first child Text on first use and caches it, so OnEnable, which runs before
	/// Start, can already set the text.
	/// </summary>
	private Text textNumber{
		get{
			if (_textNumber == null) {
				_textNumber = transform.GetComponentInChildren<Text> ();
			}
			return _textNumber;
		}
	}
	TextValueCountTo valueCount;
	ShopCoinController shopCoin;
	// Use this for initialization
	void Start () {
		textNumber.text = GamePref.getDiamond().ToString();
		valueCount = textNumber.gameObject.AddComponent<TextValueCountTo>();
	}

	void OnEnable() {
		textNumber.text = GamePref.getDiamond().ToString();
	}


	public void updateUI(float delay=0, float duration=0.6f){
		// valueCount exists only after Start, so an update requested earlier is dropped and the
		// text waits for the next OnEnable.
		if (valueCount != null) {
			valueCount.newValueTo (GamePref.getDiamond (), duration, delay);
		}
	}

	public void showShopCoin(){
		// The shop prefab is instantiated under the upper canvas once and reused by all three show
		// methods, which differ only in the tab index passed: 1, 0 and 4.
		if (shopCoin == null) {
			shopCoin = 
				Instantiate (
					Resources.Load<ShopCoinController> ("ShopCoins")
					, UniGOFunc.upperCanvas ().transform
					, false
				);
		}
		shopCoin.show (1);
	}

	public void showWeapons(){
		if (shopCoin == null) {
			shopCoin = 
				Instantiate (
					Resources.Load<ShopCoinController> ("ShopCoins")
					, UniGOFunc.upperCanvas ().transform
					, false
				);
		}
		shopCoin.show (0);
	}

	public void showShopDiamond(){
		if (shopCoin == null) {
			shopCoin = 
				Instantiate (
					Resources.Load<ShopCoinController> ("ShopCoins")
					, UniGOFunc.upperCanvas ().transform
					, false
				);
		}
		shopCoin.show (4);
	}
		


	public void NotEnoughDiamond(){
		// remove action
		TweenAction[] tweenActions = this.GetComponents<TweenAction>();
		foreach (TweenAction oneAct in tweenActions) {
			Destroy (oneAct);
		}

		StopAllCoroutines ();
		// Destroy takes effect at the end of the frame, so the new shake waits one frame before it
		// reads the position to shake around.
		StartCoroutine (
			NextFrameCoroutine (
				delegate() {
					Vector3 oldVect = this.transform.localPosition;
					TweenAction act = TweenAction.addTweenAction (
						gameObject, 
						delegate(float value) {
							// Every tween step offsets the saved position by up to 8 units on each
							// axis, for 0.5 s of unscaled time.
							transform.localPosition = oldVect + new Vector3 (Random.Range (-8f, 8f), Random.Range (-8f, 8f));
						},
						new Vector2 (0, 1),
						0.5f
					).ignoreTimeScale (true);

					// Puts the object back at its saved position when the tween is removed.
					act.onDestroy += delegate() {
						transform.localPosition = oldVect;
					};
				}
			)
		);
	}
	IEnumerator NextFrameCoroutine(System.Action action){
		yield return null;
		action ();
	}

	public static void UpdateUIAll(float delay=0, float duration=0.6f){
		foreach (DiamondController diamondView in UnityEngine.Object.FindObjectsOfType<DiamondController>()) {
			diamondView.updateUI (delay, duration);
		}
	}

	public static void NotEnoughDiamondAll(){
		foreach (DiamondController diamondView in UnityEngine.Object.FindObjectsOfType<DiamondController>()) {
			diamondView.NotEnoughDiamond ();
		}
	}
}
