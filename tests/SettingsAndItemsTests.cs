/*
 * Tests of the settings screens, the in-play item panel, power shots, pause and the tutorial
 * guides. Each test registers scene builders with World.Scene, loads a scene and steps frames,
 * then calls controller methods or invokes button clicks directly before asserting on PlayerPrefs,
 * item counts, coins and which objects are active. RegisterPrefabs supplies the characters, arrow,
 * shield, freeze, coin shop and bomb, and BuildPlay rebuilds the PlayingScene hierarchy.
 * StartPlay, Bot, Count and Shoot are the helpers the play tests share, and At finds objects by
 * the exact names the builders give them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Scenes = UnityEngine.SceneManagement.SceneManager;

public class SettingsAndItemsTests : TestWorld
{
	public SettingsAndItemsTests()
	{
		// The StopTimeRegister instance list and the in-guide flag are static, so they are cleared
		// for each test.
		StopTimeRegister.instances.Clear();
		GamePlayGuideController.inGuide = false;
		RegisterBackgroundMusic();
		World.Build(RegisterPrefabs);
	}

	/// <summary>A settings toggle: buttons ON and OFF, the one shown matching the setting.</summary>
	static GameObject Toggle(GameObject parent, string name, params Type[] components)
	{
		var toggle = Child(parent, name, components);
		Child(toggle, "ON", typeof(Button));
		Child(toggle, "OFF", typeof(Button));
		return toggle;
	}

	/// <summary>The object at path "Root/Child" (the child may be inactive).</summary>
	static GameObject At(string path)
	{
		// Only the first slash splits the path, so the rest stays a path. For
		// "ItemPanel/Shield/shield/PriceLayout", the active root ItemPanel is found by name, then
		// Transform.Find walks Shield/shield/PriceLayout, reaching inactive children as well. The
		// root must be active, since GameObject.Find skips inactive objects, and the path needs at
		// least one slash.
		var parts = path.Split('/', 2);
		return GameObject.Find(parts[0]).transform.Find(parts[1]).gameObject;
	}

	/// <summary>
	/// The first Button under the path, searching inactive children too, so a hidden ON or OFF
	/// button can still be clicked.
	/// </summary>
	static Button ButtonOf(string path) { return At(path).GetComponentInChildren<Button>(true); }

	/// <summary>
	/// Uses activeSelf rather than activeInHierarchy, so a child counts as shown even under a
	/// hidden parent.
	/// </summary>
	static bool Shown(string path) { return At(path).activeSelf; }

	[Fact]
	public void SoundSettingIsSavedAndTheNextScreenReadsItBack()
	{
		World.Scene("StartScene", () =>
		{
			// The sound button gets the "sound on" and "sound off" sprites from Resources; the
			// assert compares the shown sprite with the same asset.
			var sound = new GameObject("Sound", typeof(RectTransform), typeof(Image), typeof(Button)).AddComponent<SoundButtonController>();
			sound.soundOn = Resources.Load<Sprite>("sound on");
			sound.soundOff = Resources.Load<Sprite>("sound off");
		});
		// The Settings screen holds only the music toggle, which reads the saved sound setting
		// when it starts.
		World.Scene("Settings", () => Toggle(new GameObject("Canvas", typeof(RectTransform)), "Music", typeof(SettingMusicButton)));
		Scenes.LoadScene("StartScene");
		World.Step();

		// Clicking the start-menu sound button turns sound off: pref "sound" becomes 0, the
		// listener volume 0, and the off sprite is shown.
		GameObject.Find("Sound").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Same(Resources.Load<Sprite>("sound off"), GameObject.Find("Sound").GetComponent<Image>().sprite);

		// Volume is forced back to 1, so the 0 seen after Settings loads must come from the saved
		// pref.
		AudioListener.volume = 1f;
		Scenes.LoadScene("Settings");
		World.Step();
		Assert.False(Shown("Music/ON"));
		Assert.Equal(0f, AudioListener.volume);

		// Clicking OFF turns sound back on: ON is shown, the volume is 1 and the pref is 1.
		ButtonOf("Music/OFF").onClick.Invoke();
		Assert.True(Shown("Music/ON"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("sound", 0));
	}

	[Fact]
	public void VibrationSettingIsSavedAndShownByTheNextScreen()
	{
		World.Scene("Settings", () =>
		{
			var vibrate = Toggle(new GameObject("Canvas", typeof(RectTransform)), "Vibrate", typeof(VibrateButtonController)).GetComponent<VibrateButtonController>();
			// The ON button turns vibration off and the OFF button turns it on.
			ButtonOf("Vibrate/ON").onClick.AddListener(() => vibrate.SetVibrate(false));
			ButtonOf("Vibrate/OFF").onClick.AddListener(() => vibrate.SetVibrate(true));
		});
		Scenes.LoadScene("Settings");
		World.Step();
		// With nothing saved, vibration starts on.
		Assert.True(Shown("Vibrate/ON"));

		// Turning it off saves 0 under "Vibrate" and swaps to the OFF button; reloading Settings
		// still shows OFF and hides ON.
		ButtonOf("Vibrate/ON").onClick.Invoke();
		Assert.Equal(0, PlayerPrefs.GetInt("Vibrate", 1));
		Assert.True(Shown("Vibrate/OFF"));

		Scenes.LoadScene("Settings");
		World.Step();
		Assert.True(Shown("Vibrate/OFF"));
		Assert.False(Shown("Vibrate/ON"));
	}

	[Fact]
	public void HandSettingReloadsTheScreenOnCloseAndFlipsTheItemPanelInPlay()
	{
		World.Scene("StartScene", () =>
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform));
			// resetScene set to true makes closing the hand setting reload the scene. HandIcon's
			// LeftHand and RightHand children show the current hand.
			var hand = Child(canvas, "Hand", typeof(SettingControlButton));
			hand.GetComponent<SettingControlButton>().resetScene = true;
			Child(hand, "HandLeft", typeof(Button));
			Child(hand, "HandRight", typeof(Button));
			Child(Child(canvas, "HandIcon", typeof(HandControlButton)), "LeftHand");
			// GameObject.Find reaches HandIcon because it was just created, active, in this
			// builder.
			Child(GameObject.Find("HandIcon"), "RightHand");
		});
		World.Scene("PlayingScene", () => BuildPlay());
		Scenes.LoadScene("StartScene");
		World.Step();
		// Left hand is the default.
		Assert.True(Shown("Hand/HandLeft"));
		Assert.True(Shown("HandIcon/LeftHand"));

		var first = GameObject.Find("Hand");
		ButtonOf("Hand/HandLeft").onClick.Invoke();
		Assert.False(GamePref.isLeftHand());
		Assert.True(Shown("Hand/HandRight"));
		// Deactivating the Hand object closes the setting. After a step the scene has reloaded, so
		// there is a new Hand object, and the right-hand icon and button show.
		first.SetActive(false);
		World.Step();
		Assert.NotSame(first, GameObject.Find("Hand"));
		Assert.True(Shown("HandIcon/RightHand"));
		Assert.True(Shown("Hand/HandRight"));

		var second = GameObject.Find("Hand");
		// Closing again with no change does not reload: second is not destroyed, which is what
		// Unity's overloaded != checks.
		second.SetActive(false);
		World.Step();
		Assert.True(second != null);

		// In play, the right hand flips the item panel and its first slot to an x scale of -1.
		GameSceneManager.playingScene();
		World.Step(2);
		var panel = Object.FindObjectOfType<ItemPanelFlip>();
		Assert.Equal(-1f, panel.transform.localScale.x);
		Assert.Equal(-1f, panel.items[0].localScale.x);
	}

	[Fact]
	public void SettingsPanelShowsAndHides()
	{
		StartSceneSettingUIController setting = null;
		World.Scene("StartScene", () =>
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform));
			setting = Child(canvas, "Setting", typeof(StartSceneSettingUIController)).GetComponent<StartSceneSettingUIController>();
			setting.gameObject.SetActive(false);
		});
		Scenes.LoadScene("StartScene");
		World.Step();
		// Show activates the setting panel's GameObject and Hide deactivates it.
		setting.Show();
		Assert.True(setting.gameObject.activeSelf);
		setting.Hide();
		Assert.False(setting.gameObject.activeSelf);
	}

	[Fact]
	public void LabelsTakeTheirTextFromTheLanguageFile()
	{
		World.Build(() =>
		{
			var label = new GameObject("Label", typeof(RectTransform), typeof(Text));
			label.AddComponent<UITextLanguageUpdate>().textID = "ShopCoinItemName";
			var unknown = new GameObject("Unknown", typeof(RectTransform), typeof(Text));
			unknown.GetComponent<Text>().text = "as in the scene";
			unknown.AddComponent<UITextLanguageUpdate>().textID = "NoSuchText";
		});
		// The text is applied during Build, before any step: the known ID gives "Coins", and the
		// unknown ID leaves the scene's text as it was.
		Assert.Equal("Coins", GameObject.Find("Label").GetComponent<Text>().text);
		Assert.Equal("as in the scene", GameObject.Find("Unknown").GetComponent<Text>().text);
		// After one step, no UITextLanguageUpdate is left in the scene.
		World.Step();
		Assert.Null(Object.FindObjectOfType<UITextLanguageUpdate>());
	}

	/// <summary>The prefabs play loads: stickmen (the character; its archer with clips, a body, a bow
	/// and the powered bow; its health bar), their arrow, shield and freeze, the coin shop and the guide's bomb.</summary>
	static void RegisterPrefabs()
	{
		// The arrow prefab has empty tag lists and a destroyDelay of 5; the weapon generators
		// below spawn it.
		var arrow = new GameObject("Arrow", typeof(RectTransform), typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(BoxCollider2D)).AddComponent<ArrowController>();
		arrow.ignoreTags = arrow.collidableTags = new string[0];
		arrow.destroyDelay = 5;
		World.Prefab("Arrow", arrow);
		var shield = World.Prefab("Shield", new GameObject("Shield", typeof(RectTransform)).AddComponent<ShieldController>());
		var freeze = World.Prefab("Freeze", new GameObject("Freeze", typeof(RectTransform)).AddComponent<FreezeElement>());
		// The same character layout is registered under each of the three stickman names.
		foreach (var name in new[] { "Bowman", "Spearman", "StickmanKnife" })
		{
			var character = new GameObject(name, typeof(RectTransform)).AddComponent<StickmanArcherCharacter>();
			character.shieldPrefab = shield;
			character.freezePrefab = freeze;
			var archer = Child(character.gameObject, "Archer", typeof(StickmanStartGenerator), typeof(Animation));
			// Every clip and the arrow loading time last 0.2 s; Shoot runs 0.6 s of game time
			// after each release.
			foreach (var clip in new[] { "Idle", "Bowing", "Pulling", "Shot", "beHit" })
				archer.GetComponent<Animation>().AddClip(new AnimationClip { length = 0.2f }, clip);
			archer.AddComponent<StickmanArcherController>().arrowLoadingTime = 0.2f;
			Child(archer, "Body", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CharacterDamageReceiver));
			// Bow0 and Bow1 carry identifiers 0 and 1, matching the weaponID asserts (1 while
			// power is on), and each spawns the arrow prefab from its ArrowPoint.
			for (int id = 0; id < 2; id++)
			{
				var bow = Child(archer, "Bow" + id, typeof(WeaponIdentifier));
				bow.GetComponent<WeaponIdentifier>().identifier = id;
				Child(bow, "ArrowPoint", typeof(WeaponGenerator)).GetComponent<WeaponGenerator>().arrowPrefab = (RectTransform)arrow.transform;
			}
			Child(Child(character.gameObject, "Health", typeof(HealthController)), "Top", typeof(Image));
			// Maximum health is 100, so a 60 hit in the item tests leaves 40.
			character.health.maximumHealth = 100;
			// Every transform of the character, inactive ones included, goes on layer 5.
			foreach (var t in character.GetComponentsInChildren<Transform>(true))
				t.gameObject.layer = 5;
			World.Prefab(name, character);
		}
		// The coin shop prefab has empty panel and tab arrays; tests check it is active after a
		// purchase is refused for lack of coins.
		var shop = new GameObject("ShopCoins", typeof(RectTransform)).AddComponent<ShopCoinController>();
		shop.collectedCoinSimulate = Child(shop.gameObject, "Coins", typeof(CollectedCoinController)).GetComponent<CollectedCoinController>();
		shop.Panels = new Transform[0];
		shop.Tabs = new Button[0];
		World.Prefab("ShopCoins", shop);
		// The bomb prefab, with a circle collider as its affect area and Image, Explode and
		// Exploder children. The guide test triggers it against Ground.
		var boom = new GameObject("Boom", typeof(RectTransform)).AddComponent<BoomController>();
		boom.ignoreTags = new string[0];
		boom.affectArea = Child(boom.gameObject, "Area", typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
		boom.Image = Child(boom.gameObject, "Image").transform;
		boom.ExplodeAnimation = Child(boom.gameObject, "Explode").transform;
		Child(boom.gameObject, "Exploder");
		World.Prefab("Boom", boom);
	}

	/// <summary>PlayingScene as far as play, the item panel, power shot, pause menu and guides look
	/// it up, with the scene's one wiring here: a right hand flips the item panel.</summary>
	static void BuildPlay(bool guides = false)
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		var game = Child(canvas, "PlayingSceneController", typeof(PlayingSceneController)).GetComponent<PlayingSceneController>();
		Child(Child(canvas, "ScoreBar", typeof(ScoreBarController)), "Value", typeof(Text));
		var player = Child(canvas, "Player");
		var console = Child(player, "DragConsole", typeof(DragConsoleController)).GetComponent<DragConsoleController>();
		console.stickman = Child(player, "Stickman", typeof(StickmanUpdater)).GetComponent<StickmanUpdater>();
		foreach (var part in new[] { "Pointer-Start", "Pointer-End", "Line" })
			Child(console.gameObject, part, typeof(Image));
		// Player and Bot are kept inactive and referenced as templates by playerPrefab and by the
		// spawner.
		player.SetActive(false);
		game.playerPrefab = player.transform;
		var spawner = Child(canvas, "AutomaticStickman", typeof(AutomaticSpawnController)).GetComponent<AutomaticSpawnController>();
		// A constant curve at value 1.
		spawner.TwoStickanPeriodCurve = new AnimationCurve(new Keyframe(0, 1));
		var bot = Child(spawner.gameObject, "Bot", typeof(StickmanUpdater), typeof(AutomaticStickmanController));
		bot.GetComponent<StickmanUpdater>().normalType = false;
		bot.GetComponent<AutomaticStickmanController>().stickmanUpdater = bot.GetComponent<StickmanUpdater>();
		bot.SetActive(false);
		game.mainAutomatic = spawner;
		// TwoAutomaticStickman with PointA and PointB, and a Ground collider, which the bomb hits
		// in the guide test.
		var two = Child(canvas, "TwoAutomaticStickman");
		Child(two, "PointA");
		Child(two, "PointB");
		Child(canvas, "Ground", typeof(BoxCollider2D));

		var panel = Child(canvas, "ItemPanel", typeof(Animator), typeof(ItemPanelController), typeof(ItemPanelFlip)).GetComponent<ItemPanelController>();
		var slots = new System.Collections.Generic.List<Transform>();
		// Each tuple is slot name, counter name and item type. The Super Arrow slot holds a
		// "superarrow" counter of type "superdamage", so Count takes paths such as "Super
		// Arrow/superarrow". Every price reads 100, the cost the out-of-stock tests expect (150 to
		// 50).
		foreach (var (slot, name, type) in new[] { ("Shield", "shield", "shield"), ("Health", "health", "health"), ("Freeze", "freeze", "freeze"), ("Super Arrow", "superarrow", "superdamage") })
		{
			var item = Child(Child(panel.gameObject, slot), name, typeof(ItemNumberCountController));
			item.GetComponent<ItemNumberCountController>().type = type;
			Child(item, "icon", typeof(Image));
			Child(Child(item, "PriceLayout"), "Price", typeof(Text)).GetComponent<Text>().text = "100";
			Child(Child(item, "Number"), "Text", typeof(Text));
			// ItemPanelFlip gets the slot objects, which are the counters' parents, in tuple
			// order; items[0] is the Shield slot.
			slots.Add(item.transform.parent);
		}
		panel.GetComponent<ItemPanelFlip>().items = slots.ToArray();
		panel.PowerButton = Child(panel.gameObject, "Power", typeof(ItemPanelPowerButtonController)).GetComponent<ItemPanelPowerButtonController>();
		panel.PowerButton.IconNormal = Child(panel.PowerButton.gameObject, "Normal").transform;
		panel.PowerButton.IconPower = Child(panel.PowerButton.gameObject, "Powered").transform;
		game.ItemPanel = panel;
		var panelButton = Child(canvas, "ItemPanelButton", typeof(ItemPanelButton)).GetComponent<ItemPanelButton>();
		panelButton.panel = panel;
		var hand = Child(canvas, "HandDetect", typeof(RightHandDetectCallback)).GetComponent<RightHandDetectCallback>();
		hand.onRightHand = new UnityEvent();
		hand.onRightHand.AddListener(() => panel.GetComponent<ItemPanelFlip>().rightHand(true));
		game.PlayerPower = Child(canvas, "PlayerPower", typeof(PlayerPowerController)).GetComponent<PlayerPowerController>();
		game.PauseMenu = Child(canvas, "PauseMenu", typeof(PauseMenuController)).GetComponent<PauseMenuController>();
		game.PauseMenu.gameObject.SetActive(false);
		// Without guides the scene ends here. With guides, the guide controller gets its three
		// guides, each with its view and a fresh onGuideCompleted event.
		if (!guides)
			return;

		var guide = Child(canvas, "Guide", typeof(GamePlayGuideController)).GetComponent<GamePlayGuideController>();
		guide.itemPanelButton = panelButton;
		guide.congratulationView = Child(canvas, "Congratulation").transform;
		guide.aimGuide = Child(guide.gameObject, "Aim", typeof(AimingGuideController)).GetComponent<AimingGuideController>();
		guide.aimGuide.aimingGuideView = Child(canvas, "AimView", typeof(Animator), typeof(Popup)).GetComponent<Popup>();
		guide.aimGuide.aimingGuideView.popupEvent = new Popup.Event { onPotentialShow = new UnityEvent(), onShow = new UnityEvent(), onPotentialHide = new UnityEvent(), onHide = new UnityEvent() };
		guide.boomGuide = Child(guide.gameObject, "Boom", typeof(BoomGuideController)).GetComponent<BoomGuideController>();
		guide.boomGuide.boomPrefab = Resources.Load<BoomController>("Boom");
		guide.boomGuide.boomGuideView = Child(canvas, "BoomView").transform;
		guide.superDamageGuide = Child(guide.gameObject, "SuperDamage", typeof(SuperDamageGuideController)).GetComponent<SuperDamageGuideController>();
		guide.superDamageGuide.superDamageGuideView = Child(canvas, "SuperDamageView").transform;
		guide.aimGuide.onGuideCompleted = new UnityEvent();
		guide.boomGuide.onGuideCompleted = new UnityEvent();
		guide.superDamageGuide.onGuideCompleted = new UnityEvent();
		// All guide views and the three guide objects start inactive; the paths are relative to
		// the canvas, so "Guide/Aim" is the Aim child of Guide.
		foreach (var view in new[] { "Congratulation", "AimView", "BoomView", "SuperDamageView", "Guide/Aim", "Guide/Boom", "Guide/SuperDamage" })
			canvas.transform.Find(view).gameObject.SetActive(false);
	}

	PlayingSceneController StartPlay(bool guides = false)
	{
		// An empty StartScene is registered so that Home in the pause test has a scene to load.
		World.Scene("StartScene", () => { });
		World.Scene("PlayingScene", () => BuildPlay(guides));
		Scenes.LoadScene("PlayingScene");
		// Three steps let the scene start and play begin; the static PlayingSceneController.i is
		// then the live controller.
		World.Step(3);
		return PlayingSceneController.i;
	}

	static StickmanArcherCharacter Bot(PlayingSceneController game)
	{
		// The first character that is not the player and whose archer is alive.
		return System.Linq.Enumerable.First(Object.FindObjectsOfType<StickmanArcherCharacter>(), c => c != game.player && c.archer.alive);
	}

	/// <summary>
	/// Reads the counter's Number/Text under ItemPanel; for example, "Shield/shield" gives the
	/// shield count shown.
	/// </summary>
	static string Count(string item) { return GameObject.Find("ItemPanel/" + item).transform.Find("Number/Text").GetComponent<Text>().text; }

	/// <summary>The player lets an arrow go (what a drag's release sends) and it leaves the bow.</summary>
	static void Shoot()
	{
		Object.FindObjectOfType<DragConsoleController>().onShootable.Invoke(300f, 10f, new Vector3(float.NaN, float.NaN));
		World.Run(0.6f);
	}

	[Fact]
	public void ItemsFromStockShieldHealAndFreeze()
	{
		var game = StartPlay();
		var panel = game.ItemPanel;
		// Each item starts with 5 in stock.
		Assert.Equal("5", Count("Shield/shield"));

		// A shield goes onto the player, stock drops to 4, and the shown count follows.
		panel.touchedShield();
		Assert.NotNull(game.player.GetComponentInChildren<ShieldController>());
		Assert.Equal(4, ItemPref.getShieldItem());
		Assert.Equal("4", Count("Shield/shield"));
		Assert.Equal(1, ArchievementList.instance.archievements[8].script.pref.getValue()); // "use items"

		// Health at full health is not spent and stays at 5. After 5.1 s a 60 hit leaves 40; the
		// second health item heals to 100 and is spent, leaving 4.
		panel.touchedHealth();
		Assert.Equal(5, ItemPref.getHealthItem());
		World.Run(5.1f);
		game.player.beHit(60f, game.player.transform.position, Vector3.zero);
		Assert.Equal(40f, game.player.health.currentHealth);
		panel.touchedHealth();
		Assert.Equal(100f, game.player.health.currentHealth);
		Assert.Equal(4, ItemPref.getHealthItem());

		// Freeze freezes the bot after a step, spends one item (leaving 4), and has worn off
		// within 3.1 s.
		var bot = Bot(game);
		panel.touchedFreeze();
		World.Step();
		Assert.True(bot.freeze);
		Assert.Equal(4, ItemPref.getFreezeItem());
		World.Run(3.1f);
		Assert.False(bot.freeze);

		// The shield used down to 0 shows its price, freeze still counts, and a shield taken
		// by an arrow shows its count again.
		PlayerPrefs.SetInt(ItemPref.shieldKey, 1);
		panel.touchedShield();
		Assert.True(Shown("ItemPanel/Shield/shield/PriceLayout"));
		panel.touchedFreeze();
		Assert.Equal("3", Count("Freeze/freeze"));
		// The shield drop reaches the player through its arrow-trigger handler, with an Explode
		// transform set as its particle.
		var drop = new GameObject("ShieldItem", typeof(BoxCollider2D)).AddComponent<GameplayShieldItemController>();
		drop.ExplodeParticle = new GameObject("Explode").transform;
		game.player._OnArrowTriggerEnter(null, drop.GetComponent<Collider2D>());
		World.Step();
		Assert.Equal("1", Count("Shield/shield"));
		Assert.False(Shown("ItemPanel/Shield/shield/PriceLayout"));
	}

	[Fact]
	public void OutOfStockItemsAreBoughtWithCoinsAndRefusedWithTooFew()
	{
		var game = StartPlay();
		var panel = game.ItemPanel;
		// Stock is set straight in PlayerPrefs, so UpdateItemNumber refreshes the panel, which
		// then shows the shield's price.
		PlayerPrefs.SetInt(ItemPref.shieldKey, 0);
		PlayerPrefs.SetInt(ItemPref.healthKey, 0);
		panel.UpdateItemNumber();
		Assert.True(Shown("ItemPanel/Shield/shield/PriceLayout"));
		// Adding the difference sets the balance to exactly 150.
		GamePref.addCoin(150 - (int)GamePref.getCoin());

		// Out of stock, a shield costs 100 coins (150 to 50) and stock stays at 0; a second shield
		// with only 50 coins is refused.
		panel.touchedShield();
		Assert.NotNull(game.player.GetComponentInChildren<ShieldController>());
		Assert.Equal(50, GamePref.getCoin());
		Assert.Equal(0, ItemPref.getShieldItem());
		panel.touchedShield();
		Assert.Equal(50, GamePref.getCoin());

		// The shield is removed so the 60 hit lands. Buying health with 50 coins is refused,
		// health stays at 40, and after a step the coin shop is open.
		game.player.GetComponentInChildren<ShieldController>().gameObject.SetActive(false);
		game.player.beHit(60f, game.player.transform.position, Vector3.zero);
		panel.touchedHealth();
		Assert.Equal(40f, game.player.health.currentHealth);
		Assert.Equal(50, GamePref.getCoin());
		World.Step();
		Assert.True(Object.FindObjectOfType<ShopCoinController>().gameObject.activeInHierarchy);
	}

	[Fact]
	public void ItemPanelStaysHiddenOnceHidden()
	{
		StartPlay();
		// Hiding the panel saves "panel" as 0, and after a scene reset the slots stay hidden.
		Object.FindObjectOfType<ItemPanelButton>().switchPanel();
		Assert.Equal(0, PlayerPrefs.GetInt("panel", 1));
		GameSceneManager.resetCurrentScene();
		World.Step(2);
		Assert.False(Shown("ItemPanel/Shield"));

		// Showing the panel again saves 1.
		Object.FindObjectOfType<ItemPanelButton>().switchPanel();
		Assert.True(Shown("ItemPanel/Shield"));
		Assert.Equal(1, PlayerPrefs.GetInt("panel", 0));

		// A start with the panel saved as shown shows the items that the scene holds hidden.
		Object.FindObjectOfType<ItemPanelButton>().initHidePanel();
		Object.FindObjectOfType<ItemPanelButton>().initShowPanel();
		Assert.True(Shown("ItemPanel/Shield"));
	}

	[Fact]
	public void PowerShotSpendsASuperDamageItemOnTheNextShot()
	{
		var game = StartPlay();
		var power = game.ItemPanel.PowerButton;
		// Turning power on sets the pref, shows the powered icon, and selects weaponID 1 with Bow1
		// active.
		power.ButtonTouched();
		Assert.True(PowerButtonPref.IsPower());
		Assert.True(power.IconPower.gameObject.activeSelf);
		Assert.Equal(1, game.player.archer.weaponID);
		Assert.True(game.player.archer.transform.Find("Bow1").gameObject.activeSelf);

		// The powered shot spends one super damage item (5 to 4), and power turns off.
		Shoot();
		Assert.Equal(4, ItemPref.getSuperDamageItem());
		Assert.Equal("4", Count("Super Arrow/superarrow"));
		Assert.False(PowerButtonPref.IsPower());
		Assert.True(power.IconNormal.gameObject.activeSelf);
		// Counts the live arrows on the ArrowA layer.
		int Arrows() => System.Linq.Enumerable.Count(Object.FindObjectsOfType<ArrowController>(), a => a.gameObject.layer == LayerMask.NameToLayer("ArrowA"));
		// A normal shot spends nothing; two arrows are now alive.
		Shoot();
		Assert.Equal(4, ItemPref.getSuperDamageItem());
		Assert.Equal(2, Arrows());
		// The powered bow, put away while its spawn point waited for the reload, shoots again.
		power.ButtonTouched();
		Shoot();
		Assert.Equal(3, ItemPref.getSuperDamageItem());
		// A bow shown again while its spawn point waits for the reload keeps it.
		game.player.archer.arrowLoadingTime = 1;
		Shoot();
		power.ButtonTouched();
		power.ButtonTouched();
		World.Run(1);
		Shoot();
		Assert.Equal(5, Arrows());

		// Power left on carries over a scene reset: the new player starts with weaponID 1.
		power.ButtonTouched();
		GameSceneManager.resetCurrentScene();
		World.Step(3);
		Assert.Equal(1, PlayingSceneController.i.player.archer.weaponID);
	}

	[Fact]
	public void PowerShotIsFreeFirstThenPaidInCoinsAndRefusedWithout()
	{
		var game = StartPlay();
		var power = game.ItemPanel.PowerButton;
		// There is no super damage stock and exactly 250 coins. One free power shot is granted,
		// and UpdateState equips the powered bow.
		PlayerPrefs.SetInt(ItemPref.superdamageKey, 0);
		GamePref.addCoin(250 - (int)GamePref.getCoin());
		game.PlayerPower.FreePower = 1;
		game.PlayerPower.UpdateState();
		Assert.Equal(1, game.player.archer.weaponID);
		// The free shot costs no coins and uses up FreePower.
		Shoot();
		Assert.Equal(0, game.PlayerPower.FreePower);
		Assert.Equal(250, GamePref.getCoin());

		// With auto power set, a paid powered shot costs 200 coins (250 to 50); power then turns
		// off and weaponID goes back to 0.
		PowerButtonPref.SetAuto(true);
		power.ButtonTouched();
		Shoot();
		Assert.Equal(50, GamePref.getCoin());
		Assert.False(PowerButtonPref.IsPower());
		Assert.Equal(0, game.player.archer.weaponID);

		// With 50 coins, power is refused, the powered icon stays off, and the coin shop opens
		// after a step.
		power.ButtonTouched();
		Assert.False(PowerButtonPref.IsPower());
		Assert.False(power.IconPower.gameObject.activeSelf);
		World.Step();
		Assert.True(Object.FindObjectOfType<ShopCoinController>().gameObject.activeInHierarchy);
	}

	[Fact]
	public void PauseStopsTimeUntilContinueAndHomeLeavesPlay()
	{
		var game = StartPlay();
		// Showing pause and stepping sets the time scale to 0; Continue restores 1.
		game.PauseMenu.Show();
		World.Step();
		Assert.Equal(0f, Time.timeScale);
		game.PauseMenu.Continue();
		Assert.Equal(1f, Time.timeScale);

		game.PauseMenu.Show();
		World.Step();
		// ResetGame restores the time scale and, after the reload, a new controller is live. Home
		// then loads StartScene with time running.
		game.PauseMenu.ResetGame();
		World.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.NotSame(game, PlayingSceneController.i);

		PlayingSceneController.i.PauseMenu.Show();
		World.Step();
		PlayingSceneController.i.PauseMenu.Home();
		World.Step();
		Assert.Equal("StartScene", Scenes.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void StartMenuGuideRunsUntilThePlayButtonIsTouchedAndOnlyOnce()
	{
		World.Scene("StartScene", () =>
		{
			new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
			var canvas = new GameObject("Canvas", typeof(RectTransform));
			var guide = Child(canvas, "StartGuide", typeof(StartMenuGuideController)).GetComponent<StartMenuGuideController>();
			var play = guide.playButtonGuide = Child(guide.gameObject, "PlayGuide", typeof(PlayButtonGuideController)).GetComponent<PlayButtonGuideController>();
			play.onGuideCompleted = new UnityEvent();
			play.playTouchGuideButton = Child(canvas, "Play", typeof(RectTransformTouch)).GetComponent<RectTransformTouch>();
			play.playTouchGuideButton.onTouchDown = new UnityEvent();
			play.playTouchGuideView = Child(play.gameObject, "View").transform;
			// The play guide and its view start inactive; after three steps on a first start, the
			// view is shown.
			play.playTouchGuideView.gameObject.SetActive(false);
			play.gameObject.SetActive(false);
		});
		Scenes.LoadScene("StartScene");
		World.Step(3);
		Assert.True(Shown("StartGuide/PlayGuide/View"));

		// A mouse press at screen centre marks the start guide done after one step, and 0.2 s
		// later StartGuide is gone.
		Input.SetMouseButton(0, true, new Vector3(Screen.width / 2f, Screen.height / 2f));
		World.Step();
		Assert.True(GuidePref.isStartGuided.getValue());
		World.Run(0.2f);
		Assert.Null(GameObject.Find("StartGuide"));

		// The mouse is released before reloading; with the guide done, the new start menu has no
		// StartGuide.
		Input.SetMouseButton(0, false, Input.mousePosition);
		Scenes.LoadScene("StartScene");
		World.Step(3);
		Assert.Null(GameObject.Find("StartGuide"));
	}

	[Fact]
	public void PlayGuidesRunInTurnOnceAndTheGuideButtonReplaysThem()
	{
		// Two more steps let the aim guide start: its view shows, the console shows its guide, and
		// the bot is not under an AutomaticStickmanController.
		var game = StartPlay(guides: true);
		World.Step(2);
		var console = Object.FindObjectOfType<DragConsoleController>();
		var bot = Bot(game);
		Assert.True(Shown("Canvas/AimView"));
		Assert.True(console.showGuide);
		Assert.Null(bot.GetComponentInParent<AutomaticStickmanController>());

		Shoot();
		// The last ArrowA arrow is made to hit the bot's Body with a relative velocity of 500
		// against its flight direction, which completes the aiming guide.
		var arrow = System.Linq.Enumerable.Last(Object.FindObjectsOfType<ArrowController>(), a => a.gameObject.layer == LayerMask.NameToLayer("ArrowA"));
		arrow.SendMessage("OnCollisionEnter2D", new Collision2D(bot.archer.transform.Find("Body").GetComponent<Collider2D>(), arrow.transform.rotation * Vector3.right * -500));
		Assert.True(GuidePref.isAimingGuided.getValue());
		// 0.7 s later the console's guide is off and the boom guide's view shows.
		World.Run(0.7f);
		Assert.False(console.showGuide);
		Assert.True(Shown("Canvas/BoomView"));

		// The bomb hitting Ground completes the boom guide and hides its view; 1.2 s later the
		// super damage view shows.
		Object.FindObjectOfType<BoomController>().SendMessage("OnTriggerEnter2D", GameObject.Find("Canvas/Ground").GetComponent<Collider2D>());
		Assert.True(GuidePref.isBoomGuided.getValue());
		Assert.False(Shown("Canvas/BoomView"));
		World.Run(1.2f);
		Assert.True(Shown("Canvas/SuperDamageView"));
		// A shot while that view is up does not complete the item guide. Once the view is hidden,
		// the next shot does, and 1 s later the congratulation shows and the guide is over.
		Shoot();
		Assert.False(GuidePref.isItemGuided.getValue());
		At("Canvas/SuperDamageView").SetActive(false);
		Shoot();
		Assert.True(GuidePref.isItemGuided.getValue());
		World.Run(1f);
		Assert.True(Shown("Canvas/Congratulation"));
		Assert.False(Shown("Canvas/Guide"));
		Assert.False(GamePlayGuideController.inGuide);

		// startGuide clears all three guide prefs and sets the left hand back on; within six steps
		// play has reloaded with the aim guide showing again.
		GamePref.setLeftHand(false);
		new GameObject("GuideButton").AddComponent<GuideButton>().startGuide();
		Assert.False(GuidePref.isAimingGuided.getValue() || GuidePref.isBoomGuided.getValue() || GuidePref.isItemGuided.getValue());
		Assert.True(GamePref.isLeftHand());
		World.Step(6);
		Assert.NotSame(game, PlayingSceneController.i);
		Assert.True(Shown("Canvas/AimView"));
	}
}
