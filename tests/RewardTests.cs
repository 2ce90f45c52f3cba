/*
 * Tests of the game's rewards and offers. Each test builds a small scene through TestWorld, drives
 * the reward controllers by calling their button methods directly, and asserts on coins, item
 * counts, day ticks and which popups appear. The constructor resets the game's per-run statics and
 * registers popup prefabs that match their asset layout, so that LoadStartMenu can load StartScene
 * and let the start-menu logic choose a popup. The asserts start from 300 coins and 5 of each
 * item. A once-a-day offer is reopened by writing Yesterday into its day pref.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Scenes = UnityEngine.SceneManagement.SceneManager;

public class RewardTests : TestWorld
{
	/// <summary>
	/// Day stamps in day/month/year form. Tests write Yesterday into a reward's day pref, or use it
	/// as a PlayerPrefs key, so the code under test sees the last claim as a day old; the asserts
	/// after each such write expect the once-a-day check to open again.
	/// </summary>
	static readonly string Today = DateTime.Now.ToString("dd/MM/yyyy"), Yesterday = DateTime.Now.AddDays(-1).ToString("dd/MM/yyyy");

	public RewardTests()
	{
		// A fresh run of the game: the statics it keeps for one run start over.
		typeof(StartScreenNotificationController).GetField("lastShownIndex", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
		typeof(DuplicateCoinNotificationPref).GetField("requested", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		CharacterFreeTrialController.TrialCount = 0;
		// A lastNotificationTime of -60 puts the last start-menu notification 60 s before time
		// zero, so the first start menu of a test may show one. The rotation test relies on this
		// 30 s gap.
		StartSceneController.lastNotificationTime = -60;
		// Clearing VideoRewardController.instance and setting the weapon trial to -1 keeps a popup
		// or trial left by an earlier test from counting as current.
		VideoRewardController.instance = null;
		ShopArmorList.setWeaponTrial(-1);
		// Popup prefabs are registered before the StartScene builder below. That builder adds only
		// the Canvas and its Notifications child with the checker that opens one of these popups
		// when the scene loads.
		World.Build(RegisterPopups);
		World.Scene("StartScene", () => Child(Canvas(), "Notifications", typeof(StartScreenNotificationChecker)));
	}

	/// <summary>
	/// A fresh object with RectTransform and Canvas components; the rotation test finds the start
	/// menu's Canvas by that Canvas component.
	/// </summary>
	static GameObject Canvas() { return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)); }

	// A popup prefab as its asset holds it: Animator and Popup at the root, a child for each Text,
	// InputField and Transform field the code reads.
	static T Popup<T>(string path) where T : Component
	{
		var go = new GameObject(path, typeof(RectTransform), typeof(Animator));
		var popup = go.AddComponent<Popup>();
		// All four events are created because Hides adds its listener to popupEvent.onHide, which
		// needs the event object to exist.
		popup.popupEvent = new Popup.Event { onPotentialShow = new UnityEvent(), onShow = new UnityEvent(), onPotentialHide = new UnityEvent(), onHide = new UnityEvent() };
		var c = go.AddComponent<T>();
		// Only public fields are filled, chosen by type, and each child is named after its field.
		// A Text[] field gets a one-element array (FreeVideoBenefitController.Coin1Text[0] is read
		// that way), Text and InputField fields get a child carrying that component, and Transform
		// fields get a bare child. Fields of any other type keep their default, and RegisterPopups
		// sets the ones the tests need by hand.
		foreach (var f in typeof(T).GetFields())
			if (f.FieldType == typeof(Popup)) f.SetValue(c, popup);
			else if (f.FieldType == typeof(Text[])) f.SetValue(c, new[] { Child(go, f.Name, typeof(Text)).GetComponent<Text>() });
			else if (f.FieldType == typeof(Text) || f.FieldType == typeof(InputField)) f.SetValue(c, Child(go, f.Name, f.FieldType).GetComponent(f.FieldType));
			else if (f.FieldType == typeof(Transform)) f.SetValue(c, Child(go, f.Name).transform);
		// The registered component is returned, so callers such as RegisterPopups can keep wiring
		// the prefab after it is registered.
		return World.Prefab(path, c);
	}

	static void RegisterPopups()
	{
		var daily = Popup<DailyRewardController>("Daily Reward");
		// Seven day items, Day0 to Day6, each with a Day label and a Tick child. The daily tests
		// read each tick's activeSelf to see which days count as claimed.
		daily.items = Enumerable.Range(0, 7).Select(i => Child(daily.gameObject, "Day" + i, typeof(DailyRewardItemController)).GetComponent<DailyRewardItemController>()).ToArray();
		foreach (var item in daily.items) { item.dayText = Child(item.gameObject, "Day").transform; item.tick = Child(item.gameObject, "Tick").transform; }
		var video = Popup<VideoRewardController>("VideoReward");
		video.item1 = VideoItem(video, "Item1");
		video.item2 = VideoItem(video, "Item2");
		video.coinItem = Child(video.gameObject, "Coin", typeof(VideoRewardCoinContentController)).GetComponent<VideoRewardCoinContentController>();
		video.coinItem.coin = Child(video.coinItem.gameObject, "Text", typeof(Text)).GetComponent<Text>();
		// The video reward's info table gets one entry per item name, in this order.
		video.itemsInfo = new[] { "health", "super damage", "shield", "freeze" }.Select(n => new VideoRewardController.ItemInfo { name = n }).ToArray();
		Popup<RateMeController>("Rate Me");
		Popup<GiftCodePopupController>("Gift Code");
		Popup<FreeVideoBenefitController>("Free Video Benefit");
		Popup<DuplicateCoinNotificationController>("Duplicate Coin Notification");
		Popup<BuyArmorNotificationController>("Buy Armor Notification");
		Popup<CharacterFreeTrialController>("Character Free Trial");
		Popup<RemoveAdsPopupController>("Remove Ads Popup");
		// One character image, with a Main child and a SkeletonGraphic, is registered under every
		// armor's animationImage path, so any armor an offer shows has an image prefab to load.
		var image = new GameObject("Animation Image", typeof(RectTransform)).AddComponent<ShopCharacterAnimationImageController>();
		image.MainGrapic = Child(image.gameObject, "Main").transform;
		image.SkeletonGraphic = image.gameObject.AddComponent<Spine.Unity.SkeletonGraphic>();
		foreach (var armor in ShopArmorList.armors) World.Prefab(armor.animationImage, image);
	}

	/// <summary>
	/// One video reward slot with Number text and an Icon image; the test reads the Number text
	/// back to learn how many items the reward gives.
	/// </summary>
	static VideoRewardItemContentController VideoItem(Component popup, string name)
	{
		var item = Child(popup.gameObject, name, typeof(VideoRewardItemContentController)).GetComponent<VideoRewardItemContentController>();
		item.number = Child(item.gameObject, "Number", typeof(Text)).GetComponent<Text>();
		item.icon = Child(item.gameObject, "Icon", typeof(Image)).GetComponent<Image>();
		return item;
	}

	// Counts a popup's hide calls (the engine's hide animation does not run here).
	static Func<int> Hides(Component popup)
	{
		// The count lives in the closure. Each call of the returned function reports how many
		// times onHide has fired since Hides was called, so hides from before that call are not
		// counted.
		int hides = 0;
		popup.GetComponent<Popup>().popupEvent.onHide.AddListener(() => hides++);
		return () => hides;
	}

	/// <summary>
	/// Loads StartScene and runs two steps so the scene's start logic can open its popup. Returns
	/// the first live object of type T, or null when none was opened, which is how tests assert
	/// that a popup stayed away.
	/// </summary>
	static T LoadStartMenu<T>() where T : Object
	{
		Scenes.LoadScene("StartScene");
		World.Step(2);
		return Object.FindObjectOfType<T>();
	}

	/// <summary>
	/// Builds a game-over menu with the children Param/Score/Value, Param/Best/Value,
	/// Param/Coin/Text and Firework. menu is assigned inside the builder and read after World.Build
	/// returns; callers use it directly.
	/// </summary>
	static GameOverMenuController GameOver()
	{
		GameOverMenuController menu = null;
		World.Build(() =>
		{
			var go = Child(Canvas(), "GameOver", typeof(GameOverMenuController));
			var param = Child(go, "Param");
			Child(Child(param, "Score"), "Value", typeof(Text));
			Child(Child(param, "Best"), "Value", typeof(Text));
			Child(Child(param, "Coin"), "Text", typeof(Text));
			Child(go, "Firework");
			menu = go.GetComponent<GameOverMenuController>();
		});
		return menu;
	}

	/// <summary>
	/// Buys every armor except the one at index, which leaves only that armor unowned (Santa for 1
	/// and Cowboy for 5 in the tests below).
	/// </summary>
	static void OnlyArmorNotOwned(int index)
	{
		foreach (var armor in ShopArmorList.armors) if (armor.index != index) armor.pref.buy();
	}

	[Fact]
	public void DailyRewardShowsOnTheStartMenuGrantsTodayOnceAndTheVideoGrantsTheNextDayOnce()
	{
		// The first start menu opens the daily reward for day one, with no day ticked yet.
		var daily = LoadStartMenu<DailyRewardController>();
		var hides = Hides(daily);
		Assert.False(daily.items[0].tick.gameObject.activeSelf);

		// Collecting twice pays once: 100 coins on top of the starting 300. Day one is ticked, day
		// two is not, and the free-collect button is then offered.
		daily.CollectButton();
		daily.CollectButton();
		Assert.Equal(300 + 100, GamePref.getCoin());
		Assert.True(daily.items[0].tick.gameObject.activeSelf);
		Assert.False(daily.items[1].tick.gameObject.activeSelf);
		Assert.True(daily.freeCollectButton.gameObject.activeSelf);

		// The free collect closes the popup once. Together, the two calls add 2 super damage items
		// to the starting 5, and afterwards the start menu no longer shows the daily reward.
		daily.FreeCollectButton();
		Assert.Equal(1, hides());
		daily.FreeCollectButton();
		Assert.Equal(5 + 2, ItemPref.getSuperDamageItem());
		Assert.Null(LoadStartMenu<DailyRewardController>());
	}

	[Fact]
	public void DailyRewardOnTheNextDayTicksClaimedDaysAndStopsAfterSevenDays()
	{
		// Day ID 2, with yesterday's key set, ticks the first two days. Collecting today then adds
		// one shield and one freeze, taking each from 5 to 6.
		DailyRewardPref.setDayID(2);
		PlayerPrefs.SetInt(Yesterday, 1);
		var daily = LoadStartMenu<DailyRewardController>();
		Assert.Equal(new[] { true, true, false, false, false, false, false }, daily.items.Select(i => i.tick.gameObject.activeSelf));
		daily.CollectButton();
		Assert.Equal((6, 6), (ItemPref.getShieldItem(), ItemPref.getFreezeItem()));

		// With today's claim removed and the day ID at 7, no daily reward shows after the seventh
		// day.
		PlayerPrefs.DeleteKey(Today);
		DailyRewardPref.setDayID(7);
		Assert.Null(LoadStartMenu<DailyRewardController>());
	}

	[Fact]
	public void FirstGameOverOfTheDayGrantsTheFirstPlayCoinsOnce()
	{
		// The first-play button shows the +200 that the first game-over of the day pays.
		FirstPlayButtonController button = null;
		World.Build(() => { button = new GameObject("FirstPlay").AddComponent<FirstPlayButtonController>(); button.CoinText = Child(button.gameObject, "Text", typeof(Text)).GetComponent<Text>(); });
		World.Step();
		Assert.Equal("+200", button.CoinText.text);

		// Two game-overs on the same day pay 200 once (300 + 200). A second FirstPlay button built
		// after that removes itself, so only the first one remains.
		var menu = GameOver();
		menu.setValue(0, 0);
		menu.setValue(0, 0);
		Assert.Equal(300 + 200, GamePref.getCoin());
		World.Build(() => new GameObject("FirstPlay").AddComponent<FirstPlayButtonController>());
		World.Step();
		Assert.Single(Object.FindObjectsOfType<FirstPlayButtonController>());

		// With Firstplay back at Yesterday, the next game-over pays another 200, for 700 in all.
		PlayerPrefs.SetString("Firstplay", Yesterday);
		menu.setValue(0, 0);
		Assert.Equal(300 + 400, GamePref.getCoin());
	}

	[Fact]
	public void FreeVideoBenefitGivesItsThreeStepsInOrderOnceADay()
	{
		Canvas();
		Assert.True(FreeVideoBenefitController.isAvailable());
		var free = FreeVideoBenefitController.ShowNotification();
		World.Step();
		Assert.Equal("+200", free.Coin1Text[0].text);
		// Step one pays 200 coins.
		free.Button1Clicked();
		Assert.Equal(300 + 200, GamePref.getCoin());

		// Reopening the offer shows step two in place of step one. Steps two and three together
		// add 500 coins and 20 diamonds (coins reach 300 + 700), after which the offer is gone for
		// the day.
		free = FreeVideoBenefitController.ShowNotification();
		Assert.True(free.Content2.gameObject.activeSelf && !free.Content1.gameObject.activeSelf);
		free.Button2Clicked();
		free.Button3Clicked();
		Assert.Equal((300 + 700L, 20), (GamePref.getCoin(), GamePref.getDiamond()));
		Assert.False(FreeVideoBenefitController.isAvailable());

		// With FVBenefit back at Yesterday the offer is available again and starts over at step
		// one.
		PlayerPrefs.SetString("FVBenefit", Yesterday);
		Assert.True(FreeVideoBenefitController.isAvailable());
		Assert.True(FreeVideoBenefitController.ShowNotification().Content1.gameObject.activeSelf);
	}

	[Fact]
	public void VideoRewardGrantsTheItemsAndCoinsItShowsOnceAndRefreshesTheCounters()
	{
		ItemNumberCountController[] counters = null;
		// Four item counters, one per type string, each with the PriceLayout and Number/Text
		// children a counter has. After the reward, each must show its item's new count.
		World.Build(() => counters = new[] { "health", "superdamage", "shield", "freeze" }.Select(type =>
		{
			var counter = Child(Canvas(), type, typeof(ItemNumberCountController));
			Child(counter, "PriceLayout");
			Child(Child(counter, "Number"), "Text", typeof(Text));
			var c = counter.GetComponent<ItemNumberCountController>();
			c.type = type;
			return c;
		}).ToArray());

		VideoRewardController.potentialVideoReward();
		World.Step();
		var video = Object.FindObjectOfType<VideoRewardController>();
		// The amounts are read from what the popup shows (two item slots and one coin text), so
		// the asserts hold for whichever reward it picked.
		int items = int.Parse(video.item1.number.text) + int.Parse(video.item2.number.text), coins = int.Parse(video.coinItem.coin.text);
		// Collecting twice must pay once: coins rise by the shown amount, and the four item
		// counts, 5 each at the start, sum to 20 plus the shown items.
		video.collectButton();
		video.collectButton();
		Assert.Equal(300 + coins, GamePref.getCoin());
		var counts = new[] { ItemPref.getHealthItem(), ItemPref.getSuperDamageItem(), ItemPref.getShieldItem(), ItemPref.getFreezeItem() };
		Assert.Equal(4 * 5 + items, counts.Sum());
		// Each counter's text, found even when inactive, matches the stored count, so collecting
		// refreshes the counters already on screen.
		Assert.Equal(counts.Select(n => n.ToString()), counters.Select(c => c.GetComponentInChildren<Text>(true).text));
	}

	[Fact]
	public void GiftCodeButtonOpensThePopupAndRedeemClosesItGrantingNothing()
	{
		Canvas();
		// The gift button opens the popup. Redeeming closes it once and leaves the 300 coins
		// untouched.
		new GameObject("Gift").AddComponent<GiftCodeButtonController>().ButtonClicked();
		World.Step();
		var gift = Object.FindObjectOfType<GiftCodePopupController>();
		var hides = Hides(gift);
		gift.RedeemButton();
		Assert.Equal(1, hides());
		Assert.Equal(300, GamePref.getCoin());
	}

	[Fact]
	public void RateMeShowsOnEveryFifthStartMenuUntilRatedAndRatingPaysOnce()
	{
		// Today's daily reward is marked as taken so the daily popup does not take the start
		// menu's notification.
		DailyRewardPref.setTodayRewarded();
		// Rate Me shows on the fifth start: four loads show nothing, and the fifth shows its
		// 500-coin text.
		for (int i = 0; i < 4; i++) Assert.Null(LoadStartMenu<RateMeController>());
		var rateMe = LoadStartMenu<RateMeController>();
		Assert.Equal("Enjoying the game? Rate it and get 500 coins!", rateMe.Description.text);
		rateMe.later();

		// After "later" the count starts over, so the tenth start shows it again. Rating there
		// pays 500, and the next six starts show nothing.
		for (int i = 0; i < 4; i++) Assert.Null(LoadStartMenu<RateMeController>());
		LoadStartMenu<RateMeController>().rate();
		Assert.Equal(300 + 500, GamePref.getCoin());
		for (int i = 0; i < 6; i++) Assert.Null(LoadStartMenu<RateMeController>());
	}

	[Fact]
	public void RemoveAdsIsOfferedToANewPlayerBoughtOnlyWhenPaidAndRestoreRunsOnce()
	{
		// IAP.init runs in the same builder as the remove-ads and restore buttons, so the store is
		// set up when they start.
		World.Build(() => { IAP.init(); var canvas = Canvas(); Child(canvas, "RemoveAds", typeof(RemoveAdsButtonController)); Child(canvas, "Restore", typeof(RestorePurchaseButtonController)); });
		World.Step();
		// Notifications[1] reports one pending notification while ads are not removed.
		Assert.Equal(1, StartScreenNotificationController.Notifications[1].NotificationCount());
		long coins = GamePref.getCoin();
		Object.FindObjectOfType<RemoveAdsButtonController>().ButtonClicked();
		var popup = Object.FindObjectOfType<RemoveAdsPopupController>();
		// While purchases are not paid, buying leaves ads on.
		popup.BuyButton();
		Assert.False(RemoveAdsPref.IsAdRemoved());
		// Once StandInStore.TestPurchasesPaid is set, the purchase completes: 3500 coins are
		// added, the remove-ads button goes away, the notification count drops to 0, and a newly
		// built remove-ads button removes itself.
		StandInStore.TestPurchasesPaid = true;
		popup.BuyButton();
		World.Step();
		Assert.Equal(coins + 3500, GamePref.getCoin());
		Assert.Null(Object.FindObjectOfType<RemoveAdsButtonController>());
		Assert.Equal(0, StartScreenNotificationController.Notifications[1].NotificationCount());
		World.Build(() => new GameObject("RemoveAds").AddComponent<RemoveAdsButtonController>());
		World.Step();
		Assert.Null(Object.FindObjectOfType<RemoveAdsButtonController>());

		// Restore marks purchases as restored and removes its button; a restore button built
		// afterwards removes itself as well.
		Object.FindObjectOfType<RestorePurchaseButtonController>().ButtonClicked();
		World.Step();
		Assert.True(RestorePurchasePref.isRestoredPurchase());
		Assert.Null(Object.FindObjectOfType<RestorePurchaseButtonController>());
		World.Build(() => new GameObject("Restore").AddComponent<RestorePurchaseButtonController>());
		World.Step();
		Assert.Null(Object.FindObjectOfType<RestorePurchaseButtonController>());
	}

	[Fact]
	public void NoSaleIsOnSoTheGameOverSalePopupAndTodaySaleButtonStayAway()
	{
		// With no sale on, after three steps the game-over menu has no SalePopupShowDelay, no sale
		// popup is open, and the Today Sale button has removed itself.
		var menu = GameOver();
		World.Build(() => new GameObject("TodaySale").AddComponent<TodaySaleButtonController>());
		World.Step(3);
		Assert.Null(menu.GetComponent<SalePopupShowDelay>());
		Assert.Null(Object.FindObjectOfType<SalePopupController>());
		Assert.Null(Object.FindObjectOfType<TodaySaleButtonController>());

		SalePopupWeaponItemController item = null;
		// A sale weapon item for weapon ID 2, with its Name/Text, Image and Info children for
		// damage, delay and power. Its name text must read Snowball.
		World.Build(() =>
		{
			item = Child(Canvas(), "Weapon", typeof(SalePopupWeaponItemController)).GetComponent<SalePopupWeaponItemController>();
			item.WeaponID = 2;
			Child(Child(item.gameObject, "Name"), "Text", typeof(Text));
			Child(item.gameObject, "Image", typeof(Image));
			var info = Child(item.gameObject, "Info");
			Child(Child(Child(info, "Damage"), "Value"), "Image", typeof(Image));
			Child(Child(Child(info, "Delay"), "Value"), "Text", typeof(Text));
			Child(Child(Child(info, "Power"), "Value"), "Text", typeof(Text));
		});
		World.Step();
		Assert.Equal("Snowball", item.transform.Find("Name").GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void DuplicateCoinOfferGrantsNothingUnpaidAndOnlyOnceADayWhenPaid()
	{
		Canvas();
		IAP.init();
		// The store is started and given a step before the offer is checked.
		World.Step();
		Assert.True(DuplicateCoinNotificationController.isNotificationAvailable());
		var offer = DuplicateCoinNotificationController.ShowNotification();
		World.Step();
		// The offer shows 2500 coins at 1.99 $.
		Assert.Equal(("2500", "1.99 $"), (offer.CoinText.text, offer.IAPPrice.text));

		// Unpaid, Buy grants nothing and the offer stays available.
		offer.Buy();
		Assert.Equal(300, GamePref.getCoin());
		Assert.True(DuplicateCoinNotificationController.isNotificationAvailable());

		StandInStore.TestPurchasesPaid = true;
		offer.Buy();
		// The pack's own 2500 from the store, and twice that from the offer.
		Assert.Equal(300 + 2500 * 3, GamePref.getCoin());
		// After the paid buy the offer is closed for the day; setting DuplicateCoin to Yesterday
		// reopens it.
		Assert.False(DuplicateCoinNotificationController.isNotificationAvailable());
		PlayerPrefs.SetString("DuplicateCoin", Yesterday);
		Assert.True(DuplicateCoinNotificationController.isNotificationAvailable());
	}

	[Fact]
	public void BuyArmorOfferRefusesTooFewCoinsSellsOnceAndUnlocksOnTheLastVideo()
	{
		Canvas();
		// With only Santa (index 1) unowned, the offer's title names Santa.
		OnlyArmorNotOwned(1);
		BuyArmorNotificationController.ShowNotification();
		World.Step();
		var offer = Object.FindObjectOfType<BuyArmorNotificationController>();
		var santa = ShopArmorList.armors[1];
		Assert.Equal("Unlock Santa", offer.TitleDescription.text);
		// With 300 coins, BuyCoin does not buy Santa.
		offer.BuyCoin();
		Assert.False(santa.isHasBought());

		// Adding 7700 brings the balance to 8000.
		GamePref.addCoin(7700);
		PlayerPrefs.SetInt("ArmorNotificationCount", 4); // the fifth start shows the enough-coins offer
		// BuyArmorNotificationShow opens a second offer within two steps, with the enough-coins
		// title. BuyCoin called twice on the first offer charges once (8000 - 7500 = 500) and
		// makes Santa the current armor.
		World.Build(() => new GameObject("Armor Offer").AddComponent<BuyArmorNotificationShow>());
		World.Step(2);
		Assert.Equal("You have enough coins to unlock Santa!", Object.FindObjectsOfType<BuyArmorNotificationController>().Single(o => o != offer).TitleDescription.text);
		offer.BuyCoin();
		offer.BuyCoin();
		Assert.Equal(500, GamePref.getCoin());
		Assert.Same(santa, ShopArmorList.getCurrentArmor());

		// After the xcappref key is deleted, armor 2 starts from 18 counted video ads. One
		// BuyVideoAds shows 19 of 20, and the next one, the twentieth, buys it.
		PlayerPrefs.DeleteKey("xcappref");
		var xcap = ShopArmorList.armors[2];
		xcap.pref.addAds(18);
		BuyArmorNotificationController.ShowNotification();
		World.Step();
		// Single picks out the offer for armor 2 among the offers still in the scene.
		offer = Object.FindObjectsOfType<BuyArmorNotificationController>().Single(o => o.Armor == xcap);
		offer.BuyVideoAds();
		Assert.Equal("(<color=#FFDD18>19</color>/20)", offer.VideoAdsText.text);
		offer.BuyVideoAds();
		Assert.True(xcap.isHasBought());
	}

	[Fact]
	public void CharacterFreeTrialGivesOneTrialAndIsThenNoLongerOffered()
	{
		Canvas();
		// With only Cowboy (index 5) unowned, one trial notification is pending and the popup's
		// title names Cowboy.
		OnlyArmorNotOwned(5);
		Assert.Equal(1, CharacterFreeTrialController.getNotificationCount());
		var trial = CharacterFreeTrialController.ShowNotification();
		World.Step();
		Assert.Equal("Try Cowboy for free", trial.Title.text);
		var hides = Hides(trial);
		// Accepting makes armor 5 the next armor used and closes the popup once; no trial is
		// offered after that.
		trial.ButtonClicked();
		Assert.Equal((5, 1), (ShopArmorList.GetNextUseArmor(), hides()));
		Assert.False(CharacterFreeTrialController.isNotificationAvailable());
	}

	[Fact]
	public void StartMenuNotificationsRotateAtMostOnceEveryThirtySeconds()
	{
		// The daily reward and Rate Me are ruled out so only the rotating notifications can show.
		DailyRewardPref.setTodayRewarded();
		RateMeController.setRated();
		// Joins, with commas, the names of the Canvas's direct children that end in (Clone), that
		// is, the prefabs opened on this start menu.
		Func<string> shown = () => string.Join(",", Object.FindObjectOfType<Canvas>().transform.Cast<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)")));
		var seen = new System.Collections.Generic.List<string>();
		// Five start menus, each more than 30 s after the last notification. The first gap is made
		// by running 31 s of game time; later gaps are made by moving lastNotificationTime back 31
		// s.
		for (int i = 0; i < 5; i++)
		{
			LoadStartMenu<Canvas>();
			seen.Add(shown());
			if (i > 0) StartSceneController.lastNotificationTime -= 31;
			else
			{
				// A second start menu straight after the first must show nothing, since less than
				// 30 s has passed. If no Canvas were found, the null would not equal "" and the
				// assert would fail.
				Assert.Equal("", LoadStartMenu<Canvas>() ? shown() : null);
				World.Run(31);
			}
		}
		// Each start shows the next notification in turn, in this order.
		Assert.Equal(new[] { "Remove Ads Popup(Clone)", "Buy Armor Notification(Clone)", "Free Video Benefit(Clone)", "Character Free Trial(Clone)", "Duplicate Coin Notification(Clone)" }, seen);
	}

	[Fact]
	public void TimeToDayEndShowsTheTimeLeftUntilMidnight()
	{
		Text text = null;
		World.Build(() => text = Child(new GameObject("Timer").AddComponent<TimeToDayEndController>().gameObject, "Text", typeof(Text)).GetComponent<Text>());
		World.Step();
		// The text is set a step before left is computed, and the text may show only whole
		// seconds, so the difference is allowed to range from -1 to 2 s.
		var left = DateTime.Today.AddDays(1) - DateTime.Now;
		Assert.InRange((left - TimeSpan.Parse(text.text)).TotalSeconds, -1, 2);
	}
}
