/*
 * Runs the in-game item bar: using health, shield and freeze items, picking items up, and keeping
 * the count labels current. Using an item spends a held one if any are left; otherwise it charges
 * the coin price printed on the slot, or opens the coin shop popup when coins are short. Either
 * way, nothing is spent unless the player's effect call returns true. getPlayer looks up the
 * living player on every use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class ItemPanelController : MonoBehaviour {
    public ItemPanelPowerButtonController PowerButton;
	private ShopCoinController shopCoin;

	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	    // In test builds, Q and E use health and shield through the same methods as the buttons.
	    if (GamePref.isTest) {		
            if (Input.GetKeyDown(KeyCode.Q)) {
                touchedHealth();
            }
            if (Input.GetKeyDown(KeyCode.E)) {
                touchedShield();
            }
	    }
	}

	public void UpdateItemNumber() {
		foreach (var item in GetComponentsInChildren<ItemNumberCountController>(true)) {
			item.UpdateNumberCount ();
		}
	}
		
	public void touchedShield() {
		var player = getPlayer ();
		if (player == null)
			return;
		
		// The price is parsed from the slot's label, so that label must hold a plain integer or
		// int.Parse throws before anything is spent.
		var shieldPrice = int.Parse (transform.Find ("Shield/shield").GetComponentInChildren<Text> ().text);
		if (ItemPref.getShieldItem () > 0) {
			// The held count drops and the use achievement counts only if addShield reports
			// success; a refused shield costs nothing. Paying with coins does not count toward the
			// achievement.
			if (player.addShield (false, true, 5)) {
				ItemPref.addShieldItem (-1);
				ArchievementList.instance.addUseItemArchievement (1);
				UpdateItemNumber ();
			}
		} else {
			if (GamePref.getCoin () >= shieldPrice) {
				if (player.addShield (false, true, 5)) {
					GamePref.addCoin (-shieldPrice);
					updateCoinUI ();
				}
			} else {
				notEnoughCoin ();
			}
		}
	}

	public void touchedHealth() {
		var player = getPlayer ();
		if (player == null)
			return;
		
		var healthPrice = int.Parse (transform.Find ("Health/health").GetComponentInChildren<Text> ().text);
		if (ItemPref.getHealthItem () > 0) {			
			if (player.addHealth (100)) {
				ItemPref.addHealthItem (-1);
				// 统计使用道具
				ArchievementList.instance.addUseItemArchievement (1);
				UpdateItemNumber ();
			}
		} else {
			if (GamePref.getCoin () >= healthPrice) {
				if (player.addHealth (100)) {
					GamePref.addCoin (-healthPrice);
					updateCoinUI ();
				}
			} else {
				notEnoughCoin ();
			}
		}
	}

	public void touchedFreeze() {
		var player = getPlayer ();
		if (player == null)
			return;
		
		var freezePrice = int.Parse (transform.Find ("Freeze/freeze").GetComponentInChildren<Text> ().text);
		if (ItemPref.getFreezeItem () > 0) {
			if (player.freezeEnemy (false)) {
				ItemPref.addFreezeItem (-1);
				// 统计使用道具
				ArchievementList.instance.addUseItemArchievement (1);
				UpdateItemNumber ();
			}
		} else {
			if (GamePref.getCoin () >= freezePrice) {
				if (player.freezeEnemy (false)) {
					GamePref.addCoin (-freezePrice);
					updateCoinUI ();
				}
			} else {
				notEnoughCoin ();
			}
		}
	}

	public void takeHealthItem(GameplayHealthItemController item, float duration) {
		ItemPref.addHealthItem (1);
		item.DestroyItem ();
		// Invoke calls updateUI by name after duration seconds, so the labels change only then,
		// and renaming that method stops the refresh.
		Invoke ("updateUI", duration);
	}

	public void takeShieldItem(GameplayShieldItemController item, float duration) {
		ItemPref.addShieldItem (1);
		item.DestroyItem ();
		Invoke ("updateUI", duration);
	}

	public void takeFreezeItem(GameplayFreezeItemController item, float duration) {
		ItemPref.addFreezeItem (1);
		item.DestroyItem ();
		Invoke ("updateUI", duration);
	}

	public void takeSuperArrowItem(GameplaySuperArrowItemController item, float duration) {
		ItemPref.addSuperDamageItem (1);
		item.DestroyItem ();
		Invoke ("updateUI", duration);
	}

	// 现实取得道具
	public void takeItem(Transform item, Transform owner, float duration) {
		// The physics components are removed so they cannot pull the item off its tween. It moves
		// linearly to owner's position as read at this call and is destroyed once duration has
		// passed.
		Destroy(item.GetComponent<Rigidbody2D>());
		Destroy(item.GetComponent<BoxCollider2D>());
				
		iTween.MoveTo (item.gameObject, iTween.Hash(
			"position", owner.position, 
			"easeType", "linear",
			"time", duration));

		Destroy(item.gameObject, duration);
	}
		
	private void updateCoinUI (){		
		var coins = FindObjectsOfType<CoinViewController>();
		foreach (var coin in coins) {
			coin.updateUI (0, 0.6f);
		}
	}

	public void notEnoughCoin() {
		if (shopCoin == null) {
			// The ShopCoins prefab is built once under the upper canvas and reused on later calls.
			shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
		}
		shopCoin.show(2);
	}
	// 显示当前物品数量
	public void updateUI () {
		updateShield ();
		updateHealth ();
		updateFreeze ();
		updateSA ();
		// After the four slot labels, every ItemNumberCountController under this panel is
		// refreshed, inactive ones included.
		UpdateItemNumber ();
	}

	private void updateShield() {
		var shieldItem = transform.Find ("Shield/shield");
		if (shieldItem == null)
			return;
		
		var value = ItemPref.getShieldItem ();
		updateUI (shieldItem, value);
	}
	private void updateHealth() {
		var healthItem = transform.Find ("Health/health");
		if (healthItem == null)
			return;
		
		var value = ItemPref.getHealthItem ();
		updateUI (healthItem, value);
	}

	private void updateFreeze() {
		var freezeItem = transform.Find ("Freeze/freeze");
		if (freezeItem == null)
			return;
		
		var value = ItemPref.getFreezeItem();
		updateUI (freezeItem, value);
	}

	public void updateSA() {
		var superArrowItem = transform.Find ("Super Arrow/superarrow");
		if (superArrowItem == null)
			return;
		
		var value = ItemPref.getSuperDamageItem();
		updateUI (superArrowItem, value);
	}

	public void updateUI(Transform item, int value) {
		var number = item.Find ("Number/Text").GetComponent<Text> ();
		number.text = value + "";

		var itemImage = item.Find ("icon").GetComponent<Image> ();
		var buttonImage = item.GetComponent<Image > ();

		var numberImage = item.Find ("Number").GetComponent<Image> ();
	}

		private Color changeAlpha(Color color, float alpha) {
		return new Color (color.r, color.g, color.b, alpha);
	}
	public void showPanel(bool show) {
		// Does nothing while the Animator's "show" is already true, so children are switched only
		// when the panel counts as hidden.
		if (GetComponent<Animator>().GetBool("show"))
			return;

		foreach (Transform child in transform) {
			child.gameObject.SetActive (show);
		} 
	}

	public void _showPanel () {
		showPanel (true);
	}
	public void _hidePanel () {
		showPanel (false);
	}

	public StickmanArcherCharacter getPlayer() {
		// Keeps each DragConsoleController whose parent holds a StickmanUpdater with a stickman
		// that has health above zero and a living archer. It returns the first match's stickman,
		// or null when none passes.
		return FindObjectsOfType<DragConsoleController> ()
			.Where ((DragConsoleController DragConsole) => {
				var updater = DragConsole.transform.parent.GetComponentInChildren<StickmanUpdater> ();
				if (updater == null)
					return false;
				else if (updater.stickman == null)
					return false;
				else if (updater.stickman.health.currentHealth <= 0)
					return false;
				else if (updater.stickman.archer == null)
					return false;
				else if (!updater.stickman.archer.alive)
					return false;
				else
					return true;
			})
			.Select ((DragConsoleController DragConsole) => {
				return DragConsole.stickman.stickman;
			})
			.FirstOrDefault ();
	}

	/// <summary>
	/// Refreshes every ItemPanelController in the scene, for callers that have no panel reference.
	/// </summary>
	public static void UpdateUIAll() {
		foreach (var itemPanel in FindObjectsOfType<ItemPanelController> ())
			itemPanel.updateUI ();
	}
}
