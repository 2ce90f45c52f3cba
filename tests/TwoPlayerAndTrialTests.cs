/*
 * Tests of two-player mode and of the weapon and armor trial scenes, each built from the smallest
 * object trees their controllers use. RegisterStickmen registers one stickman prefab per weapon
 * resource name, plus the santa armor, and BuildTwoPlayer and BuildTrial are scene builders that
 * World runs on load. Helpers find live stickmen by the name of their slot's parent and a positive
 * health, so dead stickmen still waiting to be removed are skipped. Tests drive the scenes through
 * GameSceneManager, controller methods and World.Run, then check scores, the static bot difficulty
 * values, preferences and which complete screen is active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Scenes = UnityEngine.SceneManagement.SceneManager;

public class TwoPlayerAndTrialTests : TestWorld
{
	/// <summary>The stickman prefab with the given health.</summary>
	static void Stickman(string name, float health, ShieldController shield, ArrowController arrow)
	{
		// No freeze prefab. The cast holds because RegisterArrow creates the arrow with a
		// RectTransform. The health set below replaces the 150 that TestWorld.Stickman gives every
		// stickman.
		var character = Stickman(name, (RectTransform)arrow.transform, shield, null);
		character.GetComponentInChildren<HealthController>().maximumHealth = health;
		World.Prefab(name, character);
	}

	/// <summary>A stickman for every weapon, the shield, the joints a falling stickman loads, the santa armor.</summary>
	static void RegisterStickmen()
	{
		World.Build(() =>
		{
			var shield = World.Prefab("Shield", new GameObject("Shield", typeof(RectTransform)).AddComponent<ShieldController>());
			var arrow = RegisterArrow();
			// Each weapon's resourceName becomes a prefab with 10 health, so any weapon a test
			// makes active or tries can spawn. All of them share the one Shield and Arrow prefab.
			// Only the santa armor gets 130, which the armor trial reads back as the player's
			// maximum health.
			foreach (var weapon in WeaponPref.weapons) Stickman(weapon.resourceName, 10, shield, arrow);
			Stickman("Stickman_santa", 130, shield, arrow);
			World.Prefab("JointedStickman", new GameObject("JointedStickman"));
		});
	}

	/// <summary>A player slot: the StickmanUpdater and the DragConsoleController that aims it.</summary>
	static GameObject Slot(GameObject parent, string name)
	{
		// The slot is left inactive as a template. The scene's copies are named like
		// "Left(Clone)", which is the parent name Side searches for.
		var slot = Child(parent, name);
		var updater = Child(slot, "Stickman", typeof(StickmanUpdater)).GetComponent<StickmanUpdater>();
		var console = Child(slot, "Console", typeof(DragConsoleController)).GetComponent<DragConsoleController>();
		foreach (var part in new[] { "Pointer-Start", "Pointer-End", "Line" }) Child(console.gameObject, part, typeof(Image));
		console.stickman = updater;
		slot.SetActive(false);
		return slot;
	}

	static GameObject Canvas()
	{
		// Tagged MainCamera so that Camera.main resolves to it.
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
	}

	void BuildTwoPlayer()
	{
		var respawn = Child(Canvas(), "Players", typeof(TwoPlayerAutomaticRespawn));
		foreach (var side in new[] { "Left", "Right" })
			Child(Slot(respawn, side), "GenerateArea").GetComponent<RectTransform>().sizeDelta = new Vector2(400, 300);
	}

	static StickmanUpdater Side(string side)
	{
		// Single throws unless exactly one stickman on that side has health above zero, so each
		// call also checks that a side never has two live stickmen.
		return Object.FindObjectsOfType<StickmanUpdater>().Single(u => u.transform.parent.name == side + "(Clone)" && u.stickman.health.currentHealth > 0);
	}

	/// <summary>
	/// The test expects this value to go up by one each time the two-player scene starts: 1 after
	/// the first load and 2 after resetCurrentScene.
	/// </summary>
	static int TwoPlayerGames() { return ArchievementList.instance.archievements[12].script.pref.getValue(); }

	[Fact]
	public void TwoPlayerRespawnsAKilledSideWithTheNextOwnedWeaponAndAShortShield()
	{
		RegisterStickmen();
		// With weapon 2 bought and active, both sides start as "Snowboy". The killed left side
		// comes back as "Bowman", the next weapon the test expects.
		WeaponPref.weapons[2].buy(true);
		WeaponPref.weapons[2].setActive();
		World.Scene("TwoPlayer", BuildTwoPlayer);
		GameSceneManager.twoPlayer();
		World.Step(3);

		StickmanUpdater left = Side("Left"), right = Side("Right");
		Assert.Equal("Snowboy", left.stickmanName);
		Assert.Equal("Snowboy", right.stickmanName);
		Assert.Null(left.stickman.GetComponentInChildren<ShieldController>());
		Assert.Equal(1, TwoPlayerGames());

		// 100 damage is more than the 10 health, so the left side dies. After 2.1 s a new left
		// stickman is live with a shield, and the right side has none.
		left.stickman.beHit(100f, Vector3.zero, Vector3.zero);
		World.Run(2.1f);
		var newLeft = Side("Left");
		Assert.Equal("Bowman", newLeft.stickmanName);
		Assert.NotNull(newLeft.stickman.GetComponentInChildren<ShieldController>());
		Assert.Null(right.stickman.GetComponentInChildren<ShieldController>());
		// A 5-point hit while shielded leaves health at 10.
		newLeft.stickman.beHit(5f, Vector3.zero, Vector3.zero);
		Assert.Equal(10f, newLeft.stickman.health.currentHealth);
		World.Run(1f);
		// The dead left stickman is gone 3.1 s after its death, and the shield is gone 2 s later.
		// The right side is still the same object throughout.
		Assert.True(left == null);
		World.Run(2f);
		Assert.Null(newLeft.stickman.GetComponentInChildren<ShieldController>());
		Assert.Same(right, Side("Right"));

		GameSceneManager.resetCurrentScene();
		World.Step(3);
		Assert.Equal(2, TwoPlayerGames());
	}

	[Fact]
	public void EachSideIsAimedByItsOwnConsole()
	{
		RegisterStickmen();
		World.Scene("TwoPlayer", BuildTwoPlayer);
		Scenes.LoadScene("TwoPlayer");
		World.Step(3);
		var consoles = Object.FindObjectsOfType<DragConsoleController>();
		var left = consoles.Single(c => c.transform.parent.name == "Left(Clone)");
		var right = consoles.Single(c => c.transform.parent.name == "Right(Clone)");
		Assert.Same(Side("Left").stickman, left.archerCharacter);

		// Dragging on the right console only makes the right archer play "Pulling". stopDrag
		// returns it to "Idle".
		Input.mousePosition = new Vector3(960, 540);
		right.startDrag();
		Input.mousePosition = new Vector3(700, 400);
		right.Dragging();
		Assert.True(right.archerCharacter.archer.anim.IsPlaying("Pulling"));
		Assert.False(left.archerCharacter.archer.anim.IsPlaying("Pulling"));
		right.stopDrag();
		Assert.False(right.archerCharacter.archer.anim.IsPlaying("Pulling"));
		Assert.True(right.archerCharacter.archer.anim.IsPlaying("Idle"));
	}

	/// <summary>The WeaponTrial scene: score bar, barrier, the player slot, the bot spawner wired to
	/// the score as the scene does, and both complete screens, hidden.</summary>
	void BuildTrial()
	{
		var canvas = Canvas();
		var trial = Child(canvas, "Trial", typeof(TrialSceneController)).GetComponent<TrialSceneController>();
		Child(Child(canvas, "ScoreBar", typeof(ScoreBarController)), "Value", typeof(Text));
		trial.barrierPanel = Child(canvas, "Barrier", typeof(Animator)).transform;
		trial.barrierPanel.gameObject.SetActive(false);
		trial.playerPrefab = Slot(canvas, "Player").transform;
		var movePoint = Child(trial.playerPrefab.gameObject, "StickmanMovePoint");
		foreach (var point in new[] { "From", "To" }) Child(movePoint, point);
		// The bot template is inactive with both flags false. Its dieEvent calls trial.addScore,
		// so a bot killed by beHit scores through the same method the difficulty test calls
		// directly.
		var bots = Child(canvas, "Bots", typeof(AutomaticSpawnController)).GetComponent<AutomaticSpawnController>();
		bots.TwoStickanPeriodCurve = new AnimationCurve();
		var bot = Child(bots.gameObject, "Bot", typeof(StickmanUpdater), typeof(AutomaticStickmanController));
		bot.GetComponent<StickmanUpdater>().normalType = bot.GetComponent<StickmanUpdater>().watchRight = false;
		bot.GetComponent<AutomaticStickmanController>().stickmanUpdater = bot.GetComponent<StickmanUpdater>();
		bot.SetActive(false);
		Child(bots.gameObject, "StickmanMovePoint");
		bots.dieEvent.AddListener(trial.addScore);
		// PairBots later looks for this object under the name "TwoAutomaticStickman[Updated]", so
		// the pair of spawners is expected to rename it when it takes over.
		var two = Child(canvas, "TwoAutomaticStickman");
		Child(two, "BotArea");
		Child(two, "PlayerArea");

		// Both complete screens start hidden. The trial tests check which one the trial's end
		// turns on: the weapon screen for a weapon trial and the character screen for an armor
		// trial.
		trial.gameOverMenu = Child(canvas, "WeaponComplete", typeof(TrialGameCompleteController)).GetComponent<TrialGameCompleteController>();
		trial.gameOverMenu.price = Child(trial.gameOverMenu.gameObject, "Price", typeof(Text)).GetComponent<Text>();
		trial.gameOverMenu.gameObject.SetActive(false);
		var menu = trial.characterGameOverMenu = Child(canvas, "CharacterComplete", typeof(TrialCharacterGameCompleteController)).GetComponent<TrialCharacterGameCompleteController>();
		menu.CharacterAnimationImage = Child(menu.gameObject, "Animation").GetComponent<RectTransform>();
		menu.CoinPriceButton = Child(menu.gameObject, "Coin").transform;
		menu.DiamondPriceButton = Child(menu.gameObject, "Diamond").transform;
		menu.IAPButton = Child(menu.gameObject, "IAP").transform;
		menu.VideoAdsButton = Child(menu.gameObject, "Video").transform;
		menu.price = Child(menu.CoinPriceButton.gameObject, "Text", typeof(Text)).GetComponent<Text>();
		menu.DiamondPrice = Child(menu.DiamondPriceButton.gameObject, "Text", typeof(Text)).GetComponent<Text>();
		menu.OldIAP = Child(menu.IAPButton.gameObject, "Old", typeof(Text)).GetComponent<Text>();
		menu.IAP = Child(menu.IAPButton.gameObject, "Text", typeof(Text)).GetComponent<Text>();
		menu.VideoAds = Child(menu.VideoAdsButton.gameObject, "Text", typeof(Text)).GetComponent<Text>();
		menu.gameObject.SetActive(false);
	}

	/// <summary>Registers the scenes a trial reaches and the character animations its screen shows.</summary>
	void RegisterTrial()
	{
		RegisterStickmen();
		World.Build(() =>
		{
			// Registers an "<armor> Animation Image" prefab for each of the three armors that the
			// character complete screen can show.
			foreach (var armor in new[] { "Santa", "X-cap", "Witch" })
			{
				var image = new GameObject(armor, typeof(RectTransform)).AddComponent<ShopCharacterAnimationImageController>();
				image.MainGrapic = image.transform;
				image.SkeletonGraphic = image.gameObject.AddComponent<Spine.Unity.SkeletonGraphic>();
				World.Prefab(armor + " Animation Image", image);
			}
		});
		World.Scene("WeaponTrial", BuildTrial);
		// PlayingScene is empty because the tests only check that a purchase switches to it.
		World.Scene("PlayingScene", () => { });
	}

	static StickmanUpdater Bot()
	{
		// Only the live stickman under the Bots spawner. Single fails if none or more than one is
		// alive.
		return Object.FindObjectsOfType<StickmanUpdater>().Single(u => u.transform.parent.name == "Bots" && u.stickman.health.currentHealth > 0);
	}

	/// <summary>
	/// Reads the score bar's text.
	/// </summary>
	static string Score() { return GameObject.Find("Canvas/ScoreBar/Value").GetComponent<Text>().text; }

	[Fact]
	public void WeaponTrialFromTheShopPlaysTheChosenWeaponScoresHitsAndEndsInItsCompleteScreen()
	{
		RegisterTrial();
		var shopItem = new GameObject("Item");
		shopItem.SetActive(false);
		shopItem.AddComponent<WeaponItemController>().WeaponID = 2;
		// The shop item is inactive, but trialButtonClicked is called directly and loads
		// WeaponTrial with weapon 2, whose stickman is "Snowboy".
		shopItem.GetComponent<WeaponItemController>().trialButtonClicked();
		World.Step(3);

		Assert.Equal("WeaponTrial", Scenes.GetActiveScene().name);
		var trial = TrialSceneController.instance;
		Assert.Equal("Snowboy", trial.player.GetComponentInParent<StickmanUpdater>().stickmanName);
		// A kill scores 1, and a headshot kill of the next bot adds 2 more, making "3".
		Bot().stickman.beHit(100f, Vector3.zero, Vector3.zero);
		Assert.Equal("1", Score());
		World.Run(2.1f);
		var bot = Bot().stickman;
		bot.lastHitHeadshot = true;
		bot.die(null, Vector2.zero);
		Assert.Equal("3", Score());

		// Steps up to 2000 frames until a bot arrow is in flight, then delivers its collision with
		// the player's body by hand.
		ArrowController arrow = null; // the bots shoot until an arrow hits the player
		for (int i = 0; i < 2000 && (arrow = Object.FindObjectsOfType<ArrowController>().FirstOrDefault(a => a.status == ArrowController.ArrowStatus.simulating)) == null; i++) World.Step();
		arrow.SendMessage("OnCollisionEnter2D", new Collision2D(trial.player.archer.transform.Find("Body").GetComponent<Collider2D>(), new Vector2(-500, 0)));
		Assert.False(trial.player.archer.alive);
		// A score reported after the player has died leaves the score at "3".
		trial.addScore(bot);
		Assert.Equal("3", Score());
		// The weapon complete screen is still hidden 1 s after the player's death and shows by 2
		// s. It shows the weapon's price of "7000" and saves 3 as the best score.
		World.Run(1f);
		Assert.False(trial.gameOverMenu.gameObject.activeSelf);
		World.Run(1f);
		Assert.True(trial.gameOverMenu.gameObject.activeSelf);
		Assert.False(trial.characterGameOverMenu.gameObject.activeSelf);
		Assert.Equal("7000", trial.gameOverMenu.price.text);
		Assert.Equal(3, GamePref.getScore());
	}

	static TrialSceneController PlayTrialToItsEnd(int weaponID, int armorID)
	{
		// 1000 damage kills the player at once, and 2 s is enough for the complete screen to show,
		// as the first trial test checks.
		GameSceneManager.trialScene(weaponID, armorID);
		World.Step(3);
		var trial = TrialSceneController.instance;
		trial.player.beHit(1000f, Vector3.zero, Vector3.zero);
		World.Run(2f);
		return trial;
	}

	/// <summary>The start menu and the "ShopCoins" prefab it opens on return from a trial.</summary>
	void RegisterStartMenuAndShop()
	{
		RegisterBackgroundMusic();
		World.Scene("StartScene", () =>
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
			Child(canvas, "StartSceneController", typeof(StartSceneController));
			Child(Child(canvas, "SinglePlayer"), "Score", typeof(Text));
		});
		World.Build(() =>
		{
			var shop = new GameObject("ShopCoins", typeof(RectTransform)).AddComponent<ShopCoinController>();
			shop.collectedCoinSimulate = Child(shop.gameObject, "Collected", typeof(CollectedCoinController)).GetComponent<CollectedCoinController>();
			shop.Panels = Enumerable.Range(0, 4).Select(i => Child(shop.gameObject, "Panel" + i).transform).ToArray();
			shop.Tabs = Enumerable.Range(0, 4).Select(i => Child(shop.gameObject, "Tab" + i, typeof(Button)).GetComponent<Button>()).ToArray();
			World.Prefab("ShopCoins", shop);
		});
	}

	/// <summary>
	/// The index of the first active shop panel, or -1 when none is active.
	/// </summary>
	static int OpenShopTab()
	{
		var shop = Object.FindObjectOfType<ShopCoinController>();
		return System.Array.FindIndex(shop.Panels, p => p.gameObject.activeSelf);
	}

	[Fact]
	public void BuyingTheTriedWeaponChargesItsPriceOnceAndEquipsIt_TooFewCoinsBuysNothing()
	{
		RegisterTrial();
		RegisterStartMenuAndShop();
		var menu = PlayTrialToItsEnd(2, 0).gameOverMenu;
		// The test expects 300 coins from the start, so this makes 6999, one short of the 7000
		// price. The buy then changes nothing and the trial stays loaded.
		GamePref.addCoin(7000 - 300 - 1);
		menu.buy();
		World.Step();
		Assert.Equal(6999, GamePref.getCoin());
		Assert.False(WeaponPref.weapons[2].isTakeOwn());
		Assert.Equal("WeaponTrial", Scenes.GetActiveScene().name);

		// 6999 + 8001 = 15000. The buy takes 7000, leaving 8000, then owns and equips the weapon
		// and loads PlayingScene.
		GamePref.addCoin(8001);
		menu.buy();
		World.Step();
		Assert.Equal(8000, GamePref.getCoin());
		Assert.True(WeaponPref.weapons[2].isTakeOwn());
		Assert.True(WeaponPref.weapons[2].isActive());
		Assert.Equal("PlayingScene", Scenes.GetActiveScene().name);

		// Buying the weapon that is already owned charges nothing but still loads PlayingScene.
		PlayTrialToItsEnd(2, 0).gameOverMenu.buy();
		World.Step();
		Assert.Equal(8000, GamePref.getCoin());
		Assert.Equal("PlayingScene", Scenes.GetActiveScene().name);

		// Closing the screen after trying weapon 4 returns to the start menu with the shop open on
		// tab 0.
		PlayTrialToItsEnd(4, 0).gameOverMenu.close();
		World.Step(2);
		Assert.Equal("StartScene", Scenes.GetActiveScene().name);
		Assert.Equal(0, OpenShopTab());
	}

	[Fact]
	public void ArmorTrialPlaysWithTheArmorAndItsScreenSellsItForCoinsDiamondsOrVideos()
	{
		RegisterTrial();
		RegisterStartMenuAndShop();
		// Armor 1 plays as the 130-health santa stickman. Its price is 7500: the starting 300
		// coins buy nothing, and adding 7200 makes exactly 7500, leaving 0 after the buy.
		var trial = PlayTrialToItsEnd(0, 1);
		Assert.Equal(130f, trial.player.health.maximumHealth);
		var menu = trial.characterGameOverMenu;
		Assert.True(menu.gameObject.activeSelf);
		Assert.False(trial.gameOverMenu.gameObject.activeSelf);
		Assert.Equal("7500", menu.price.text);
		Assert.True(menu.CoinPriceButton.gameObject.activeSelf);
		Assert.False(menu.VideoAdsButton.gameObject.activeSelf);
		menu.buyCoin();
		World.Step();
		Assert.Equal(300, GamePref.getCoin());
		Assert.False(ShopArmorList.armors[1].isHasBought());
		GamePref.addCoin(7200);
		menu.buyCoin();
		World.Step();
		Assert.Equal(0, GamePref.getCoin());
		Assert.True(ShopArmorList.armors[1].isHasBought());
		Assert.Equal(1, ShopArmorList.GetNextUseArmor());
		Assert.Equal("PlayingScene", Scenes.GetActiveScene().name);

		// Armor 3 is sold for diamonds. The first buyDiamond does nothing, and topping the
		// diamonds up to exactly 500 lets the second buyDiamond spend them all.
		menu = PlayTrialToItsEnd(0, 3).characterGameOverMenu;
		Assert.True(menu.DiamondPriceButton.gameObject.activeSelf);
		menu.buyDiamond();
		Assert.False(ShopArmorList.armors[3].isHasBought());
		GamePref.addDiamond(500 - GamePref.getDiamond());
		menu.buyDiamond();
		Assert.Equal(0, GamePref.getDiamond());
		Assert.True(ShopArmorList.armors[3].isHasBought());
		World.Step();

		// Armor 2 is sold through videos. One watched shows 1 of 20 without buying it, and close
		// returns to the shop on tab 3.
		menu = PlayTrialToItsEnd(0, 2).characterGameOverMenu;
		Assert.True(menu.VideoAdsButton.gameObject.activeSelf);
		menu.BuyVideoAds();
		Assert.Equal("(<color=#FFDD18>1</color>/20)", menu.VideoAds.text);
		Assert.False(ShopArmorList.armors[2].isHasBought());
		menu.close();
		World.Step(2);
		Assert.Equal(3, OpenShopTab());
	}

	/// <summary>The live bots of the pair of spawners that takes over at 20 hits.</summary>
	static StickmanUpdater[] PairBots()
	{
		// Pair bots sit two levels below the renamed pair object, unlike bots directly under
		// "Bots".
		return Object.FindObjectsOfType<StickmanUpdater>().Where(u => u.transform.parent.parent.name == "TwoAutomaticStickman[Updated]" && u.stickman.health.currentHealth > 0).ToArray();
	}

	/// <summary>Hits tighten the bots and show the barrier; the 20th brings a second bot pair that
	/// keeps respawning after the old spawner is gone; the barrier turns at 60 s and stops at 120 s.</summary>
	[Fact]
	public void TrialDifficultyRisesByHitsAndStartsOverOnReplay()
	{
		RegisterTrial();
		GameSceneManager.trialScene(1, 0);
		World.Step(3);
		var trial = TrialSceneController.instance;
		var bot = Bot().stickman;
		// The test expects perfectShotCountMin to be 2 by the 4th hit and the barrier to be still
		// hidden at the 6th. By the 10th the barrier shows, perfectShotCountMax is 3 and
		// shootDelay is 3.5.
		for (int hit = 1; hit <= 10; hit++)
		{
			trial.addScore(bot);
			if (hit == 4) Assert.Equal(2, AutomaticStickmanController.perfectShotCountMin);
			if (hit == 6) Assert.False(trial.barrierPanel.gameObject.activeSelf);
		}
		Assert.True(trial.barrierPanel.gameObject.activeSelf);
		Assert.Equal(3, AutomaticStickmanController.perfectShotCountMax);
		Assert.Equal(3.5f, AutomaticStickmanController.shootDelay);
		// Nine more reports bring the score to 19. The kill below makes it 20 through dieEvent,
		// which sets perfectShotCountMax to 1.
		for (int hit = 11; hit < 20; hit++) trial.addScore(bot);
		bot.beHit(100f, Vector3.zero, Vector3.zero);
		Assert.Equal(1, AutomaticStickmanController.perfectShotCountMax);
		// After 12 s two pair bots are live. Killing both makes 22, and two are live again 2.1 s
		// later.
		World.Run(12f);
		var pair = PairBots();
		Assert.Equal(2, pair.Length);
		foreach (var paired in pair) paired.stickman.beHit(100f, Vector3.zero, Vector3.zero);
		Assert.Equal("22", Score());
		World.Run(2.1f);
		Assert.Equal(2, PairBots().Length);
		// 46 s later the barrier's Animator has "Rotate" set, and 60 s after that it is cleared
		// again.
		World.Run(46f);
		Assert.True(trial.barrierPanel.GetComponent<Animator>().GetBool("Rotate"));
		World.Run(60f);
		Assert.False(trial.barrierPanel.GetComponent<Animator>().GetBool("Rotate"));

		// resetGame restores perfectShotCountMax 6, shootDelay 4.5 and a score of "0".
		trial.resetGame();
		World.Step(3);
		Assert.Equal(6, AutomaticStickmanController.perfectShotCountMax);
		Assert.Equal(4.5f, AutomaticStickmanController.shootDelay);
		Assert.Equal("0", Score());
	}
}
