/*
 * Drives one row of the armor shop, where the row's sibling index under its parent is the index
 * into ShopArmorList.armors, so rows must sit in the same order as that array. OnEnable and
 * UpdateUI read the armor's stored state to choose which buy, equip or using controls show and
 * where they sit. The buy handlers charge coins, diamonds, an in-app purchase or watched ads and
 * then share BuyWeapon. After any change of ownership or current armor, UpdateUIAll redraws every
 * active row so that just one row shows as in use.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopArmorItemController : MonoBehaviour
{
	public Text title;
	public Image image;
	public RectTransform AnimationImage;
	public Text price;
	public Text DiamondPrice;
	public Text OldPricePurchase;
	public Text PricePurchase;
	public Text Skill;
	public Text expiryTime;
	public Text healthPercentage;
	public Transform infoGroup;
	public CountdownController countdownPrefab;
	public Text videoAdsCount;
	public RectTransform buyButton;
	public RectTransform buyPurchaseButton;
	public RectTransform buyAdsButton;
	public RectTransform buyDiamondButton;
	public Transform trialButton;
	public Transform equipButton;
	public Transform usingButton;
	private RectTransform _rectTransform;
	/// <summary>
	/// Fetched with GetComponent on first use and then reused.
	/// </summary>
	public RectTransform rectTransform {
		get
		{
			if (_rectTransform == null)
			{
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	private CountdownController countdown;
	private ShopCharacterAnimationImageController AnimationImageController;

	// Use this for initialization
	void Awake () {
		// Hides the countdown template so it does not show as part of the row.
		countdownPrefab.gameObject.SetActive(false);
	}

	void Start () {
	}

	void OnEnable () {
		// Only the row of the current armor scrolls itself into view; IndexOf maps the chosen
		// Armor back to its array index to compare with this row's position.
		if (ShopArmorList.armors.ToList().IndexOf(ShopArmorList.getCurrentArmor()) == transform.GetSiblingIndex())
		{
			StartCoroutine(setAtView());
		}

		UpdateUI();
	}

	/// <summary>
	/// Moves the scroll content sideways so this row's center lines up with the viewport's center,
	/// clamped to the content's edges. For example, a view center at x 500 and a row center at 800
	/// give a shift of -300; if the content reaches only 200 past the viewport's right edge, the
	/// shift becomes -200.
	/// </summary>
	IEnumerator setAtView() {
		ScrollRect scrollRect = GetComponentInParent<ScrollRect>();

		// Waits one frame, so positions are read after the enabling frame rather than during
		// OnEnable.
		yield return null;

		RectTransform svRect = scrollRect.GetComponent<RectTransform>();

		Vector2 myCenter = transform.TransformPoint(rectTransform.rect.center);
		Vector2 viewCenter = scrollRect.transform.TransformPoint(svRect.rect.center);

		Vector2 viewMin = scrollRect.transform.TransformPoint(svRect.rect.min);
		Vector2 viewMax = scrollRect.transform.TransformPoint(svRect.rect.max);

		RectTransform contentRt = scrollRect.content.GetComponent<RectTransform>();
		Vector2 contentMin = contentRt.TransformPoint(contentRt.rect.min);
		Vector2 contentMax = contentRt.TransformPoint(contentRt.rect.max);

		Vector2 shift = viewCenter - myCenter;
		// A positive shift moves content right and is capped by how far the content extends left
		// of the viewport; a negative shift is capped by how far it extends right.
		if (shift.x >= 0)
		{
			shift.x = Mathf.Min(shift.x, viewMin.x - contentMin.x);
		}
		else
		{
			shift.x = -Mathf.Min(Mathf.Abs(shift.x), contentMax.x - viewMax.x);
		}

		// Only x changes; y and z are kept.
		scrollRect.content.position = new Vector3(scrollRect.content.position.x + shift.x, scrollRect.content.position.y, scrollRect.content.position.z);
	}

	public void UpdateUI()
	{
		if (countdown != null)
		{
			Destroy(countdown.gameObject);
		}

		int index = transform.GetSiblingIndex();

		ShopArmorList.Armor armor = ShopArmorList.armors[index];

		image.sprite = armor.getImage();
		image.gameObject.SetActive(true);

		title.text = armor.name;
		price.text = armor.price.ToString();
		DiamondPrice.text = armor.DiamondPrice.ToString();

		// An IAPSale of 0 or 100 shows no sale. getIAPInfo may still round a sale away: an IAP of
		// "0.99" at 30 yields 0 percent, and the plain price is shown.
		if (armor.IAPSale != 0 && armor.IAPSale != 100)
		{
			var IAPInfo = armor.getIAPInfo();
			if (IAPInfo.SalePercentage != 0 && IAPInfo.SalePercentage != 100)
			{
				OldPricePurchase.text = armor.IAP + " $";
				PricePurchase.text = IAPInfo.SalePrice + " $";
				OldPricePurchase.gameObject.SetActive(true);
			}
			else
			{
				OldPricePurchase.gameObject.SetActive(false);
				PricePurchase.text = armor.IAP + " $";
				// With no old price beside it, the price label is placed at its anchor.
				PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
			}
		}
		else
		{
			OldPricePurchase.gameObject.SetActive(false);
			PricePurchase.text = armor.IAP + " $";
			PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
		}
		// Shows watched ads against required ads, e.g. "(3/20)", with the watched count wrapped in
		// a rich-text color tag.
		videoAdsCount.text = "(<color=#FFDD18>" + armor.pref.getAds() + "</color>/" + armor.video + ")";
		Skill.text = armor.SkillDescription;
		infoGroup.gameObject.SetActive(true);

		// Health is shown as a percentage of base, e.g. a boostHealth of 15 gives "115".
		healthPercentage.text = Mathf.RoundToInt(100 + armor.boostHealth).ToString();

		float usedTime = armor.pref.getUsedTime();

		// Owned while the seconds since the last purchase are under expiryTime, the same rule as
		// Armor.isHasBought.
		if (usedTime < armor.expiryTime)
		{
			buyButton.gameObject.SetActive(false);
			buyDiamondButton.gameObject.SetActive(false);
			buyPurchaseButton.gameObject.SetActive(false);
			buyAdsButton.gameObject.SetActive(false);
			trialButton.gameObject.SetActive(false);

			if (ShopArmorList.armors.ToList().IndexOf(ShopArmorList.getCurrentArmor()) == index)
			{
				equipButton.gameObject.SetActive(false);
				usingButton.gameObject.SetActive(true);
			}
			else
			{
				equipButton.gameObject.SetActive(true);
				usingButton.gameObject.SetActive(false);
			}
		}
		else
		{
			// A positive coin price shows the coin button; otherwise the diamond button shows.
			buyButton.gameObject.SetActive(armor.price > 0);
			buyDiamondButton.gameObject.SetActive(armor.price <= 0);
			buyPurchaseButton.gameObject.SetActive(true);
			buyAdsButton.gameObject.SetActive(true);


			// Three layouts mirror buttons around buyButton's x offset. When ads are required, ads
			// go left and coin or diamond go right. When the IAP price has nonzero digits,
			// purchase goes left and coin or diamond go right. Otherwise ads go left and purchase
			// goes right, with coin and diamond hidden.
			if (armor.video > 0)
			{
				buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
				buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
				buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);

				buyPurchaseButton.gameObject.SetActive(false);
			}
			else if (int.Parse(System.Text.RegularExpressions.Regex.Replace(armor.IAP, "[^a-zA-Z0-9]", "")) != 0)
			{
				buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
				buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
				buyPurchaseButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);

				buyAdsButton.gameObject.SetActive(false);
			}
			else
			{
				buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
				buyPurchaseButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
				buyButton.gameObject.SetActive(false);
				buyDiamondButton.gameObject.SetActive(false);
			}

			// Every unowned armor offers a trial, and neither equip nor using shows.
			trialButton.gameObject.SetActive(true);


			equipButton.gameObject.SetActive(false);
			usingButton.gameObject.SetActive(false);
		}
	}

	public void buy()
	{
		Debug.Log("buy");
		ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];

		long userCoin = GamePref.getCoin();
		// Coins are deducted only when the balance covers the price; otherwise the not-enough-coin
		// notice shows and nothing changes.
		if (userCoin < armorInfo.price)
		{
			CoinViewController.NotEnoughCoinAll();
		}
		else
		{
			GamePref.addCoin(-armorInfo.price);
			BuyWeapon(armorInfo);
			CoinViewController.UpdateUIAll(0, 0.6f);
		}
	}

	public void BuyPurchase()
	{
		Debug.Log("BuyPurchase");
		var armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];

		// The armor is granted only if the purchase callback reports success.
		GlobalFunction.purchaseCharacter(armorInfo, (success) =>
		{
			if (success)
			{
				BuyWeapon(armorInfo);
			}
		});
	}

	public void BuyVideoAds()
	{
		Debug.Log("BuyVideoAds");

		GlobalFunction.itemVideoRewardAds(() => { },
			(success) =>
			{
				if (success)
				{
					// Read inside the callback after the ad ends. Each successful ad adds one to
					// the stored count; reaching armor.video grants the armor, otherwise only this
					// row's counter is redrawn.
					ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
					armorInfo.pref.addAds(1);
					if (armorInfo.pref.getAds() >= armorInfo.video)
					{
						BuyWeapon(armorInfo);
					}
					else
					{
						UpdateUI();
					}
				}
			}
		);
	}

	public void BuyDiamond()
	{
		Debug.Log("BuyDiamond");
		ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];

		int userDiamond = GamePref.getDiamond();
		if (userDiamond < armorInfo.DiamondPrice)
		{
			DiamondController.NotEnoughDiamondAll();
		}
		else
		{
			GamePref.addDiamond(-armorInfo.DiamondPrice);
			BuyWeapon(armorInfo);
			DiamondController.UpdateUIAll(0, 0.6f);
		}
	}

	/// <summary>
	/// Shared grant step. pref.buy stores the current time, which starts a new expiry window; then
	/// the armor becomes current and every row redraws. Needs a ShopCoinController on a parent,
	/// whose changedWeapon flag is set.
	/// </summary>
	private void BuyWeapon(ShopArmorList.Armor armorInfo)
	{
		Debug.Log("BuyWeapon");
		armorInfo.pref.buy();
		ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(armorInfo));

		UpdateUIAll();
		GetComponentInParent<ShopCoinController>().changedWeapon = true;
		//Sound
		ShopCoinController.ItemBuySound();
	}

	public void equip()
	{
		// No ownership check is made here; UpdateUI shows the equip button only on owned rows.
		ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
		ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(armorInfo));

		UpdateUIAll();
		GetComponentInParent<ShopCoinController>().changedWeapon = true;
	}

	/// <summary>
	/// Removes every iTween on the given object after a real-time delay, so a paused time scale
	/// does not hold it back.
	/// </summary>
	IEnumerator destroyiTween (GameObject gameObject, float time)
	{
		yield return new WaitForSecondsRealtime(time);

		//Destroy all animation
		iTween[] iTweens = gameObject.GetComponents<iTween>();
		for (int i = 0; i < iTweens.Length; i++)
		{
			Destroy(iTweens[i]);
		}
	}

	public void trailButtonClicked()
	{
		// Taken before the ad, so the trial opens for this row's armor once the ad succeeds.
		int armorID = transform.GetSiblingIndex();

		GlobalFunction.itemVideoRewardAds(() => { },
			(success) =>
			{
				if (success)
				{
					GameSceneManager.trialScene(0, armorID);
				}
			}
		);
	}

	public static void UpdateUIAll()
	{
		// FindObjectsOfType returns active rows only; inactive rows catch up through UpdateUI in
		// OnEnable.
		ShopArmorItemController[] all = FindObjectsOfType<ShopArmorItemController>();
		foreach (ShopArmorItemController row in all)
		{
			row.UpdateUI();
		}
	}
}
