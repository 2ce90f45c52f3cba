/*
 * Backs a popup's two buttons. One creates a new shop window that destroys itself on close, and
 * both hide the popup.
 */
using UnityEngine;

public class NotEnoughCoinController : MonoBehaviour {


	public Popup popup;
	// Use this for initialization
	void Start () {
	
	}

	public void GoToShop(){
		ShopCoinController ShopCoin = Instantiate(
			Resources.Load<ShopCoinController>("ShopCoins")
			, UniGOFunc.upperCanvas().transform
			, false);
		ShopCoin.DestroyOnClose = true;
		popup.hide ();
	}
	public void Later(){
		popup.hide ();
	}
}
