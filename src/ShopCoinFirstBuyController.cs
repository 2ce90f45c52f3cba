/*
 * Keeps one first-purchase flag per coin pack in PlayerPrefs, under "firstbuy" plus the pack
 * index. At Awake it hides every pack's first-time badge.
 */
using UnityEngine;

public class ShopCoinFirstBuyController : MonoBehaviour {

	static string shopcoinFirstBuyKey = "firstbuy";

	// Use this for initialization
	void Awake () {
		UpdateView ();

	}

	public void UpdateView(){
		Transform Content = transform.Find ("Panels/ShopCoinPanel/Content");
		for (int i = 0; i < Content.childCount; i++)
		{
			// Every child of Content must have a Preview/Buyfirsttime child, whatever its stored
			// flag.
			Transform buyFirstTime = Content.GetChild (i).Find ("Preview/Buyfirsttime");
			buyFirstTime.gameObject.SetActive (false);
		}
	}

	public static void setIDHadBought(int id){
		PlayerPrefs.SetInt (shopcoinFirstBuyKey + id, 1);
		PlayerPrefs.Save ();
	}
	public static bool isIDHadBought(int id){
		// A key that was never set reads as 0, meaning not bought.
		bool isHadBought = PlayerPrefs.GetInt (shopcoinFirstBuyKey + id, 0) == 1;
		return isHadBought;
	}

}
