/*
 * Exercises the in-game shop from end to end. RegisterShop builds the ShopCoins prefab as an
 * object tree with the panels, rows and components that the shop controllers look up by path.
 * LoadMenu registers that prefab, defines a Menu scene holding the coin and diamond views, and
 * loads it. Each test then opens a tab, drives row controllers directly and checks the coins,
 * diamonds, items, weapons and armor read back through the preference classes. Money purchases
 * first run with StandInStore unpaid and then with TestPurchasesPaid set. Tests that change shared
 * static lists or flags restore them in finally blocks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Scenes = UnityEngine.SceneManagement.SceneManager;

public class ShopTests : TestWorld
{
	// The object at path under parent (made where missing), with the given components added.
	static GameObject At(GameObject parent, string path, params System.Type[] components)
	{
		// Each '/'-separated segment reuses a direct child found by Transform.Find or creates one,
		// so paths sharing a prefix share nodes: "Panels/WeaponPanel" and "Panels/ShopCoinPanel"
		// hang under one Panels object.
		foreach (var name in path.Split('/'))
			parent = parent.transform.Find(name)?.gameObject ?? Child(parent, name);
		// Components go only on the last segment, which is also the object returned.
		foreach (var type in components) parent.AddComponent(type);
		return parent;
	}

	// Gives each unset component field of c a child of its own named after the field, as the prefab wires them.
	static T Wire<T>(T c) where T : Component
	{
		// Reads the public fields of the compile-time type T and fills only those that are still
		// null and typed as a Component, so fields assigned before the call are kept.
		foreach (var f in typeof(T).GetFields())
			if (f.GetValue(c) == null && typeof(Component).IsAssignableFrom(f.FieldType))
			{
				var go = At(c.gameObject, f.Name);
				// Transform fields take the child's existing transform, because every GameObject
				// already has one; other component types are added to the child.
				f.SetValue(c, typeof(Transform).IsAssignableFrom(f.FieldType) ? go.transform : go.AddComponent(f.FieldType));
			}
		return c;
	}

	static Popup AddPopup(GameObject go)
	{
		// The Animator sits beside the Popup; the NotEnoughCoin test reads its "show" parameter
		// through popup.anim.
		go.AddComponent<Animator>();
		var popup = go.AddComponent<Popup>();
		// All four events are created so that each one exists before the popup is shown or hidden.
		popup.popupEvent = new Popup.Event { onPotentialShow = new UnityEvent(), onShow = new UnityEvent(), onPotentialHide = new UnityEvent(), onHide = new UnityEvent() };
		return popup;
	}

	// The "ShopCoins" prefab: the panels ShopCoinController switches (0 weapons, 1 coins, 2 items and
	// packages, 3 armor, 4 diamonds, 5 chests) with the rows their controllers look up.
	static void RegisterShop()
	{
		// The name matches the Resources.Load<ShopCoinController>("ShopCoins") calls in the item
		// and package tests.
		var root = new GameObject("ShopCoins", typeof(RectTransform));
		World.Prefab("ShopCoins", root);
		var shop = root.AddComponent<ShopCoinController>();
		shop.audioSource = root.AddComponent<AudioSource>();
		shop.coinIcon = At(root, "CoinIcon").transform;
		shop.collectedCoinSimulate = At(root, "CollectedCoin", typeof(CollectedCoinController)).GetComponent<CollectedCoinController>();
		// The position in this array is the panel index used by show, switchTab and Panels[i].
		string[] names = { "WeaponPanel", "ShopCoinPanel", "ItemPanel", "ArmorPanel", "DiamondPanel", "ChestPanel" };
		shop.Panels = names.Select(n => At(root, "Panels/" + n).transform).ToArray();
		// Tabs follow the same order as Panels; the weapon test expects Tabs[0] to be
		// non-interactable while panel 0 is shown.
		shop.Tabs = names.Select(n => At(root, "Tabs/" + n, typeof(Button)).GetComponent<Button>()).ToArray();
		GameObject Panel(int i) => shop.Panels[i].gameObject;
		// Only the weapon panel (0) and the armor panel (3) scroll, each over its own Content
		// child.
		foreach (var i in new[] { 0, 3 }) Panel(i).AddComponent<ScrollRect>().content = (RectTransform)At(Panel(i), "Content").transform;

		// Three weapon rows get WeaponID 0 to 2; Row<WeaponItemController>(i) returns them in this
		// creation order.
		for (int i = 0; i < 3; i++)
		{
			var w = At(Panel(0), "Content/Weapon" + i);
			foreach (var path in new[] { "Name", "Locked/Buy/Cost", "Info/Delay/Value", "Info/Power/Value" }) At(w, path, typeof(Text));
			// These are plain objects that the row toggles; the weapon test checks their
			// activeInHierarchy.
			foreach (var path in new[] { "Enabled/ActiveMark", "Enabled/ActiveButton", "Enabled/Using Button" }) At(w, path);
			At(w, "Info/Damage/Value/Image", typeof(Image));
			// The controller is added last, after every child it looks up already exists.
			w.AddComponent<WeaponItemController>().WeaponID = i;
		}

		shop.PriceUpdater = Panel(1).AddComponent<ShopCoinPriceUpdate>();
		// There are two coin packs; the coin test expects item 0 to show 1000 coins.
		shop.PriceUpdater.items = new[] { 0, 1 }.Select(i => At(Panel(1), "Content/Coin" + i).transform).ToArray();
		foreach (var item in shop.PriceUpdater.items)
			foreach (var path in new[] { "Preview/NumberOfCoin", "Preview/Cost" }) At(item.gameObject, path, typeof(Text));
		foreach (var item in shop.PriceUpdater.items) At(item.gameObject, "Preview/Buyfirsttime");
		// The first-buy state is kept on the root; the coin test checks isIDHadBought(0) before
		// and after payment.
		root.AddComponent<ShopCoinFirstBuyController>();
		Wire(At(Panel(1), "VideoCoins", typeof(ShopCoinVideoAdsItemController)).GetComponent<ShopCoinVideoAdsItemController>());

		Panel(2).AddComponent<ItemShopController>();
		// The package test expects id 5 (row 0) to grant 10000 coins, 5 health and 10 freeze, and
		// id 6 (row 1) to unlock every weapon and hide its row.
		foreach (var id in new[] { 5, 6 })
		{
			var row = At(Panel(2), "Package" + id);
			At(row, "Title", typeof(Text));
			// Buy carries both its label and the ButtonLurchController whose onClicked the package
			// test invokes.
			At(row, "Content/Buy", typeof(Text), typeof(ButtonLurchController));
			var package = row.AddComponent<ShopItemPackageController>();
			package.packageID = id;
			package.onBought = new UnityEvent();
		}
		At(Panel(2), "Health/PriceLayout/Price", typeof(Text));
		At(Panel(2), "Health/Number/Text", typeof(Text));
		// The health row shows either PriceLayout or Number/Text; after a paid package the test
		// expects the price hidden and the count shown.
		At(Panel(2), "Health", typeof(ItemNumberCountController)).GetComponent<ItemNumberCountController>().type = "health";
		// The video test expects 7 health after one ad with this reward of 2.
		At(Panel(2), "VideoItems", typeof(VideoAdsShopPackageItemController)).GetComponent<VideoAdsShopPackageItemController>().RewardHealth = 2;

		// Wire gives each of the four armor rows its buy, equip and using buttons as named
		// children.
		for (int i = 0; i < 4; i++) Wire(At(Panel(3), "Content/Armor" + i, typeof(ShopArmorItemController)).GetComponent<ShopArmorItemController>());
		// The diamond test expects pack 1 to show "1.99 $" and to grant 220 diamonds once paid.
		Wire(At(Panel(4), "Diamonds1", typeof(ShopDiamondItemController)).GetComponent<ShopDiamondItemController>()).ItemID = 1;
		Wire(At(Panel(5), "Chest0", typeof(ShopChestItemController)).GetComponent<ShopChestItemController>());
	}

	// The menu scene: a canvas with the coin and diamond views; the store starts as IAPInitialize
	// starts it once a process (its static flag outlives World.Reset, so each test calls IAP.init).
	void LoadMenu()
	{
		RegisterShop();
		World.Scene("Menu", () =>
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
			// The Text child is created before CoinViewController, so it is already in place when
			// the view is added.
			At(canvas, "CoinManager/Text", typeof(Text));
			At(canvas, "CoinManager", typeof(CoinViewController));
			At(canvas, "Diamond/Text", typeof(Text));
			At(canvas, "Diamond", typeof(DiamondController));
			IAP.init();
		});
		Scenes.LoadScene("Menu");
		// Two frames pass after loading, before any test touches the scene.
		World.Step(2);
	}

	/// <summary>
	/// Adds the difference from the current balance: at 300 coins, SetCoins(5000) adds 4700; a
	/// lower target adds a negative amount.
	/// </summary>
	static void SetCoins(long coins) => GamePref.addCoin(coins - GamePref.getCoin());
	/// <summary>
	/// These properties query again on every use, so after the menu reloads they find the new
	/// objects instead of destroyed ones.
	/// </summary>
	static CoinViewController CoinView => Object.FindObjectOfType<CoinViewController>();
	static string CoinText => CoinView.text.text;
	static ShopCoinController Shop => Object.FindObjectOfType<ShopCoinController>();
	/// <summary>
	/// GetComponentsInChildren returns depth-first order, so the index matches the order in which
	/// RegisterShop created the rows.
	/// </summary>
	static T Row<T>(int sibling) where T : Component => Shop.GetComponentsInChildren<T>()[sibling];

	[Fact]
	public void WeaponIsBoughtOnceEquippedAndRefusedWhenShort()
	{
		var popup = new GameObject("YesNoPopup", typeof(RectTransform));
		World.Prefab("YesNoPopup", popup);
		var yesNo = popup.AddComponent<YesNoPopup>();
		yesNo.popup = AddPopup(popup);
		yesNo.ButtonPrefab = At(popup, "Button", typeof(Button), typeof(Text)).transform;
		// Only fields still null after popup and ButtonPrefab are set, such as Title, get
		// generated children.
		Wire(yesNo);
		SetCoins(5000);
		LoadMenu();
		CoinView.showWeapons();
		World.Step(2);

		Assert.True(Shop.Panels[0].gameObject.activeSelf && !Shop.Panels[1].gameObject.activeSelf && !Shop.Tabs[0].interactable);
		// Weapon 1 costs 3000, so buying it from 5000 leaves 2000.
		Assert.Equal("3000", Row<WeaponItemController>(1).transform.Find("Locked/Buy/Cost").GetComponent<Text>().text);
		Row<WeaponItemController>(1).buyButtonClicked();
		Assert.Equal(2000, GamePref.getCoin());
		Assert.True(WeaponPref.weapons[1].isTakeOwn() && WeaponPref.weapons[1].isActive());
		Assert.True(Row<WeaponItemController>(1).transform.Find("Enabled/ActiveMark").gameObject.activeInHierarchy);
		// Buying weapon 1 makes it active, so weapon 0 now shows its activate button instead of
		// the active mark.
		Assert.True(Row<WeaponItemController>(0).transform.Find("Enabled/ActiveButton").gameObject.activeInHierarchy);

		// Weapon 2 costs more than the 2000 left, so coins and ownership stay unchanged and the
		// YesNo popup opens.
		Row<WeaponItemController>(2).buyButtonClicked();
		Assert.Equal(2000, GamePref.getCoin());
		Assert.False(WeaponPref.weapons[2].isTakeOwn());
		Assert.Equal("金币不足", Object.FindObjectOfType<YesNoPopup>().Title.text);

		Row<WeaponItemController>(0).activeButtonClicked();
		Assert.True(WeaponPref.weapons[0].isActive());
		var menuView = CoinView;
		World.Run(0.6f);
		Shop.close();
		World.Step();
		// The captured view is destroyed and a new one exists, which shows that closing after a
		// weapon change reloads the menu scene.
		Assert.True(menuView == null && CoinView != null);
		Assert.Equal("2000", CoinText);

		// Short of coins, the player may watch a video to try the weapon: play starts once, with it.
		CoinView.showWeapons();
		World.Step(2);
		Row<WeaponItemController>(2).buyButtonClicked();
		int loads = 0;
		// The handler is attached only now, so it counts only the load started by confirming the
		// trial.
		Scenes.sceneLoaded += (scene, mode) => loads++;
		var buttons = Object.FindObjectOfType<YesNoPopup>().GetComponentsInChildren<Button>();
		try
		{
			buttons.First(b => b.GetComponentInChildren<Text>().text == "确认").onClick.Invoke();
			World.Step(2);
			// Exactly one load, into PlayingScene, with weapon 2 set as the trial weapon.
			Assert.Equal((1, "PlayingScene", 2), (loads, Scenes.GetActiveScene().name, WeaponPref.TrialWeapon));
		}
		finally { WeaponPref.TrialWeapon = -1; }
	}

	/// <summary>A saved armor catalog and saved chest prices are read back, as on the next start;
	/// saved diamond pack prices are shown at once.</summary>
	[Fact]
	public void SavedCatalogAndPriceListsAreReadBack()
	{
		var catalog = ShopArmorList.getArmorsInformation();
		// Entry 10 is changed, saved and read back through a new getArmorsInformation call.
		catalog[10].price = 123;
		ShopArmorList.updateArmorsInformation(catalog);
		Assert.Equal(123, ShopArmorList.getArmorsInformation()[10].price);

		try
		{
			ShopChestList.setPriceInformation(new[] { new GlobalCoinFunction.ChestItem { Coin = 5000, DiamondPrice = 150, ArmorPercentage = 30 } });
			Assert.Equal(5000, ShopChestList.getPriceInformation()[0].Coin);
		}
		finally { ShopChestList.setPriceInformation(new[] { new GlobalCoinFunction.ChestItem { Coin = 1000, DiamondPrice = 100, ArmorPercentage = 20 } }); }

		// Six diamond packs are present before any prices are saved.
		Assert.Equal(6, ShopDiamondPref.diamonds.items.Length);
		try
		{
			ShopDiamondPref.setPriceInformation(new GlobalCoinFunction.ShopDiamondInformation { items = new[] { new GlobalCoinFunction.DiamondItem { Diamond = 50, IAP = "0.49" } } });
			Assert.Equal(50, ShopDiamondPref.diamonds.items[0].Diamond);
		}
		finally { ShopDiamondPref.setPriceInformation(new GlobalCoinFunction.ShopDiamondInformation()); }
	}

	[Fact]
	public void CoinPackGrantsNothingUnpaidAndOncePaidCountingUp()
	{
		SetCoins(0);
		LoadMenu();
		CoinView.showShopCoin();
		World.Step(2);
		Assert.True(Shop.Panels[1].gameObject.activeSelf);
		Assert.Equal("1000", Shop.PriceUpdater.items[0].Find("Preview/NumberOfCoin").GetComponent<Text>().text);

		// With StandInStore unpaid, the touch grants no coins, no first-buy mark and no auto
		// power.
		Shop.TouchButton(Shop.PriceUpdater.items[0]);
		Assert.Equal(0, GamePref.getCoin());
		Assert.False(ShopCoinFirstBuyController.isIDHadBought(0) || PowerButtonPref.IsAuto());

		StandInStore.TestPurchasesPaid = true;
		Shop.TouchButton(Shop.PriceUpdater.items[0]);
		Assert.Equal(1000, GamePref.getCoin());
		Assert.True(ShopCoinFirstBuyController.isIDHadBought(0) && PowerButtonPref.IsAuto());
		World.Step();
		// One frame after a paid 1000-coin purchase, the view is still counting, so its text lies
		// strictly between 0 and 1000.
		Assert.InRange(int.Parse(CoinText), 1, 999);
		World.Run(1f);
		Assert.Equal("1000", CoinText);
	}

	[Fact]
	public void ItemsAreBoughtForFiftyCoinsAndRefusedWhenShort()
	{
		SetCoins(120);
		LoadMenu();
		// The shop is instantiated directly under the upper canvas instead of being opened from a
		// view, then shown on tab 2.
		var shop = Object.Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false);
		shop.show(2);
		World.Step();
		var items = Object.FindObjectOfType<ItemShopController>();

		items.buyShield();
		items.buyHealth();
		// Shield and health cost 50 each: 120 - 50 - 50 = 20, and each count rises by one to 6.
		Assert.Equal(20, GamePref.getCoin());
		Assert.Equal(6, ItemPref.getShieldItem());
		Assert.Equal(6, ItemPref.getHealthItem());

		items.buyFreeze();
		Assert.Equal(20, GamePref.getCoin());
		Assert.Equal(5, ItemPref.getFreezeItem());
		// Freeze is refused at 20 coins; the coin view gets an iTween component instead.
		Assert.NotNull(CoinView.GetComponent<iTween>());

		// Hidden, then shown on a preferred weapon, the shop clears the preference two frames later.
		World.Run(0.6f);
		shop.close();
		ShopCoinController.PreferWeaponID = 1;
		shop.show(0);
		World.Step(3);
		// PreferWeaponID is static; after three frames on tab 0 the shop has reset it to -1.
		Assert.Equal(-1, ShopCoinController.PreferWeaponID);
	}

	[Fact]
	public void ArmorIsBoughtWithCoinsOrDiamondsEquippedExpiresAndTried()
	{
		SetCoins(10000);
		GamePref.addDiamond(600);
		// An empty WeaponTrial scene exists so the trial button at the end has a scene to load.
		World.Scene("WeaponTrial", () => { });
		LoadMenu();
		CoinView.showArmor();
		World.Step(2);
		Assert.True(Shop.Panels[3].gameObject.activeSelf);
		var rows = Shop.GetComponentsInChildren<ShopArmorItemController>();
		Assert.True(rows[0].usingButton.gameObject.activeSelf && rows[1].buyButton.gameObject.activeSelf);

		rows[1].buy();
		// Armor 1 costs 7500: 10000 - 7500 = 2500, and it becomes the current armor.
		Assert.Equal(2500, GamePref.getCoin());
		Assert.Same(ShopArmorList.armors[1], ShopArmorList.getCurrentArmor());
		Assert.True(rows[1].usingButton.gameObject.activeSelf && rows[0].equipButton.gameObject.activeSelf);
		Assert.True(Shop.changedWeapon);

		rows[2].buy();
		Assert.Equal(2500, GamePref.getCoin());
		Assert.False(ShopArmorList.armors[2].isHasBought());
		// Armor 2 costs more than 2500, so it stays unbought and the coin view gets an iTween.
		Assert.NotNull(CoinView.GetComponent<iTween>());

		rows[3].BuyDiamond();
		// Armor 3 is bought with diamonds: 600 - 500 = 100.
		Assert.Equal(100, GamePref.getDiamond());
		Assert.Same(ShopArmorList.armors[3], ShopArmorList.getCurrentArmor());
		rows[1].equip();
		Assert.Same(ShopArmorList.armors[1], ShopArmorList.getCurrentArmor());

		// This is the current time in milliseconds minus 366 days, which is 31,622,400,000 ms
		// earlier.
		long yearAgo = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond - 366L * 24 * 3600 * 1000;
		PlayerPrefs.SetString("santapref", yearAgo.ToString());
		ShopArmorItemController.UpdateUIAll();
		// With that old timestamp, armor 1 shows its buy button again and the current armor falls
		// back to armor 3.
		Assert.True(rows[1].buyButton.gameObject.activeSelf);
		Assert.Same(ShopArmorList.armors[3], ShopArmorList.getCurrentArmor());
		rows[1].BuyPurchase(); // for money: billing answers unpaid, then paid
		Assert.Same(ShopArmorList.armors[3], ShopArmorList.getCurrentArmor());
		StandInStore.TestPurchasesPaid = true;
		rows[1].BuyPurchase();
		Assert.Same(ShopArmorList.armors[1], ShopArmorList.getCurrentArmor());

		rows[2].trailButtonClicked();
		World.Step();
		Assert.Equal("WeaponTrial", Scenes.GetActiveScene().name);
		// Trying armor 2 loads WeaponTrial and passes 2 through the static armorID.
		Assert.Equal(2, TrialSceneController.armorID);
	}

	[Fact]
	public void DiamondPackGrantsNothingUnpaidAndItsDiamondsAndBonusOncePaid()
	{
		LoadMenu();
		var diamonds = Object.FindObjectOfType<DiamondController>();
		diamonds.showShopDiamond();
		World.Step(2);
		Assert.True(Shop.Panels[4].gameObject.activeSelf);
		var row = Object.FindObjectOfType<ShopDiamondItemController>();
		Assert.Equal("1.99 $", row.Price.text);

		row.ButtonClick();
		Assert.Equal(0, GamePref.getDiamond());
		StandInStore.TestPurchasesPaid = true;
		row.ButtonClick();
		// Diamonds go from 0 to 220 only after payment.
		Assert.Equal(220, GamePref.getDiamond());
		World.Run(1f);
		// The counter catches up to the 220 within a second.
		Assert.Equal("220", diamonds.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void ChestIsBoughtWithDiamondsOpensForCoinsOrAChampionAndIsRefusedWhenShort()
	{
		var root = new GameObject("Open Chest Popup", typeof(RectTransform));
		World.Prefab("Open Chest Popup", root);
		var open = root.AddComponent<OpenChestPopupController>();
		open.popup = AddPopup(root);
		open.rewardedTransforms = new[] { At(root, "Coins").transform, At(root, "Champion").transform };
		open.rewardedCoinTexts = new[] { At(root, "Coins/Text", typeof(Text)).GetComponent<Text>() };
		open.rewardWarriorImages = new[] { At(root, "Champion/Image", typeof(Image)).GetComponent<Image>() };
		// Wire fills AudioSource and any other null component fields; the clip is loaded only
		// after that.
		Wire(open).AudioSource.clip = Resources.Load<AudioClip>("chest");
		GamePref.addDiamond(150);
		SetCoins(0);
		LoadMenu();
		Object.FindObjectOfType<DiamondController>().showShopDiamond();
		// The diamond view opens the shop, and switchTab then moves it to the chest panel (5).
		Shop.switchTab(5);
		World.Step();

		var chest = ShopChestList.chests[0];
		// chests[0] is shared static state, so the 100 set here makes the open show the champion,
		// and the finally block restores 20.
		chest.RewardChampion = 100;
		try
		{
			Object.FindObjectOfType<ShopChestItemController>().ButtonClick();
			// Buying costs 100 diamonds (150 to 50) and stores one chest to open.
			Assert.Equal(50, GamePref.getDiamond());
			Assert.Equal(1, chest.getNumber());
			World.Step();
			var popup = Object.FindObjectOfType<OpenChestPopupController>();
			popup.OpenButton();
			Assert.Equal(0, chest.getNumber());
			// Opening uses the chest, pays 1000 coins, and equips a bought, non-default armor as
			// the champion.
			Assert.Equal(1000, GamePref.getCoin());
			Assert.Equal("1000", popup.rewardedCoinTexts[0].text);
			Assert.True(popup.rewardedTransforms[1].gameObject.activeSelf);
			Assert.NotEqual(0, ShopArmorList.getCurrentArmor().index);
			Assert.True(ShopArmorList.getCurrentArmor().isHasBought());
		}
		finally { chest.RewardChampion = 20; }

		Object.FindObjectOfType<ShopChestItemController>().ButtonClick();
		// With 50 diamonds left, a second purchase changes nothing and opens no second popup.
		Assert.Equal(50, GamePref.getDiamond());
		Assert.Equal(0, chest.getNumber());
		Assert.Single(Object.FindObjectsOfType<OpenChestPopupController>());
		World.Step(2);
		// After two frames, the refusal shows as a TweenAction on the diamond view.
		Assert.NotNull(Object.FindObjectOfType<DiamondController>().GetComponent<TweenAction>());
	}

	[Fact]
	public void PackageGrantsNothingUnpaidAndItsContentsOncePaid()
	{
		SetCoins(0);
		// Health starts at 0, so the package's grant of 5 is exactly the count shown afterwards.
		PlayerPrefs.SetInt(ItemPref.healthKey, 0);
		LoadMenu();
		Object.Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.upperCanvas().transform, false).show(2);
		World.Step();
		var rows = Shop.GetComponentsInChildren<ShopItemPackageController>();
		int bought = 0;
		rows[0].onBought.AddListener(() => bought++);
		ButtonLurchController Buy(int i) => rows[i].GetComponentInChildren<ButtonLurchController>();

		Buy(0).onClicked.Invoke();
		Assert.Equal(0, GamePref.getCoin());
		Assert.Equal(0, ItemPref.getHealthItem());
		// When unpaid, onBought is not raised either.
		Assert.Equal(0, bought);

		// Bought while the health row shows its price, the row shows the new count.
		StandInStore.TestPurchasesPaid = true;
		Buy(0).onClicked.Invoke();
		Assert.Equal(10000, GamePref.getCoin());
		Assert.Equal(5, ItemPref.getHealthItem());
		var health = Shop.GetComponentInChildren<ItemNumberCountController>().transform;
		Assert.Equal("5", health.Find("Number/Text").GetComponent<Text>().text);
		Assert.False(health.Find("PriceLayout").gameObject.activeSelf);
		Assert.Equal(10, ItemPref.getFreezeItem());
		Assert.Equal(1, bought);

		Buy(1).onClicked.Invoke();
		Assert.True(WeaponPref.weapons.All(w => w.isTakeOwn()));
		// Package 6 unlocks every weapon and then hides its own row.
		Assert.False(rows[1].gameObject.activeSelf);
	}

	[Fact]
	public void NotEnoughCoinPopupOpensAShopThatCloseDestroys()
	{
		LoadMenu();
		var go = new GameObject("NotEnoughCoin", typeof(RectTransform));
		go.transform.SetParent(UniGOFunc.upperCanvas().transform, false);
		var notEnough = go.AddComponent<NotEnoughCoinController>();
		notEnough.popup = AddPopup(go);
		// The popup is shown first so the test can check that GoToShop sets "show" back to false.
		notEnough.popup.show();

		notEnough.GoToShop();
		Assert.False(notEnough.popup.anim.GetBool("show"));
		Assert.True(Shop.DestroyOnClose);
		Shop.close();
		World.Step();
		// A shop opened this way has DestroyOnClose set, so one frame after close it is gone and
		// the query returns null.
		Assert.Null(Shop);
	}

	[Fact]
	public void VideoRewardsGrantCoinsWithACooldownAndAdItems()
	{
		LoadMenu();
		CoinView.showShopCoin();
		World.Step(2);
		var video = Object.FindObjectOfType<ShopCoinVideoAdsItemController>();
		Assert.True(video.BuyTranform.gameObject.activeSelf);
		video.ButtonTouched();
		// The ad grants 500 coins and swaps the buy view for the countdown view.
		Assert.Equal(500, GamePref.getCoin());
		Assert.False(video.BuyTranform.gameObject.activeSelf);
		Assert.True(video.CountTransform.gameObject.activeSelf);

		Shop.switchTab(2);
		World.Step();
		var items = Object.FindObjectOfType<VideoAdsShopPackageItemController>();
		items.ButtonClicked();
		// The ad package adds its RewardHealth of 2, for 7 health in total.
		Assert.Equal(7, ItemPref.getHealthItem());
	}
}
