using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Scenes = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// PlayingScene's objects and the stickman prefabs, built as the scene and the prefabs hold them,
/// with the one wiring the scene makes: the spawner's die event calls PlayingSceneController.addScore.
/// </summary>
public abstract class EndlessWorld : TestWorld
{
	static readonly string[] StickmanNames = { "Bowman", "Spearman", "Snowboy", "StickmanKnife", "StickmanBigArrow", "StickmanMagicCard", "StickmanAxe", "StickmanGrenade" };
	protected PlayingSceneController game;

	static void RegisterPrefabs()
	{
		var arrow = RegisterArrow();
		var shield = new GameObject("Shield", typeof(RectTransform), typeof(BoxCollider2D)) { tag = "Shield" }.AddComponent<ShieldController>();
		World.Prefab("Shield", shield);
		var freeze = World.Prefab("Freeze", new GameObject("Freeze", typeof(RectTransform)).AddComponent<FreezeElement>());
		foreach (var name in StickmanNames)
			World.Prefab(name, Stickman(name, (RectTransform)arrow.transform, shield, freeze));
		var shop = new GameObject("ShopCoins", typeof(RectTransform)).AddComponent<ShopCoinController>();
		shop.collectedCoinSimulate = Child(shop.gameObject, "Coins", typeof(CollectedCoinController)).GetComponent<CollectedCoinController>();
		shop.Panels = new Transform[0];
		shop.Tabs = new Button[0];
		World.Prefab("ShopCoins", shop);
		var yesNo = new GameObject("YesNoPopup", typeof(RectTransform), typeof(Animator)).AddComponent<YesNoPopup>();
		yesNo.popup = yesNo.gameObject.AddComponent<Popup>();
		yesNo.popup.popupEvent = new Popup.Event { onPotentialHide = new UnityEngine.Events.UnityEvent(), onHide = new UnityEngine.Events.UnityEvent() };
		yesNo.Title = Child(yesNo.gameObject, "Title", typeof(Text)).GetComponent<Text>();
		yesNo.Content = Child(yesNo.gameObject, "Content", typeof(Text)).GetComponent<Text>();
		yesNo.ButtonPrefab = Child(yesNo.gameObject, "Button", typeof(Button), typeof(Text)).transform;
		World.Prefab("YesNoPopup", yesNo);
	}

	/// <summary>The objects PlayingSceneController and its neighbours look up or are given.</summary>
	static void PlayingScene(float waveWait)
	{
		var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
		camera.GetComponent<Camera>().orthographicSize = Screen.height / 2f;
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		var scene = Child(canvas, "PlayingSceneController", typeof(PlayingSceneController)).GetComponent<PlayingSceneController>();
		Child(Child(canvas, "ScoreBar", typeof(ScoreBarController)), "Value", typeof(Text));

		var player = Child(canvas, "Player");
		var updater = Child(player, "Stickman", typeof(StickmanUpdater)).GetComponent<StickmanUpdater>();
		var console = Child(player, "DragConsole", typeof(DragConsoleController)).GetComponent<DragConsoleController>();
		console.stickman = updater;
		updater.lowHealthAlert = updater.useArmor = true;
		foreach (var part in new[] { "Pointer-Start", "Pointer-End", "Line" })
			Child(console.gameObject, part, typeof(Image));
		player.SetActive(false);
		scene.playerPrefab = player.transform;

		var spawner = Child(canvas, "AutomaticStickman", typeof(AutomaticSpawnController)).GetComponent<AutomaticSpawnController>();
		// The two-archer wave waits this share of TwoStickmanPeriodRange's 60 s.
		spawner.TwoStickanPeriodCurve = new AnimationCurve(new Keyframe(0, waveWait));
		var bot = Child(spawner.gameObject, "Bot", typeof(StickmanUpdater), typeof(AutomaticStickmanController));
		bot.GetComponent<StickmanUpdater>().normalType = bot.GetComponent<StickmanUpdater>().watchRight = false;
		bot.GetComponent<AutomaticStickmanController>().stickmanUpdater = bot.GetComponent<StickmanUpdater>();
		bot.SetActive(false);
		var movePoint = Child(spawner.gameObject, "StickmanMovePoint");
		Child(movePoint, "From");
		Child(movePoint, "To");
		spawner.dieEvent.AddListener(scene.addScore);
		scene.mainAutomatic = spawner;
		var two = Child(canvas, "TwoAutomaticStickman");
		Child(two, "PointA");
		Child(two, "PointB");

		var panel = Child(canvas, "ItemPanel", typeof(ItemPanelController));
		foreach (var item in new[] { "Shield/shield", "Health/health", "Freeze/freeze" })
			Child(Child(Child(panel, item.Split('/')[0]), item.Split('/')[1]), "Price", typeof(Text)).GetComponent<Text>().text = "100";
		scene.ItemPanel = panel.GetComponent<ItemPanelController>();
		scene.PauseMenu = Child(canvas, "PauseMenu", typeof(PauseMenuController)).GetComponent<PauseMenuController>();
		scene.PauseMenu.gameObject.SetActive(false);
		var rewards = Child(canvas, "VideoRewardSpawner", typeof(ItemSpawnController)).GetComponent<ItemSpawnController>();
		rewards.delayFirst = rewards.delayRangeMin = rewards.delayRangeMax = 1000;
		rewards.items = new[] { Child(canvas, "RewardItem").transform };
		rewards.items[0].gameObject.SetActive(false);
		scene.videoRewardSpawner = rewards;
		scene.BarrierRotate = Child(canvas, "BarrierRotate", typeof(Animator), typeof(BarrierRotateController)).GetComponent<BarrierRotateController>();
		scene.BarrierRotate.Anim = scene.BarrierRotate.GetComponent<Animator>();
		scene.BarrierRotate.gameObject.SetActive(false);
		scene.BarrierVertical = Child(canvas, "BarrierVertical", typeof(Animator), typeof(BarrierVerticalController)).GetComponent<BarrierVerticalController>();
		scene.BarrierVertical.Anim = scene.BarrierVertical.GetComponent<Animator>();
		scene.BarrierVertical.gameObject.SetActive(false);

		var saveMe = Child(canvas, "SaveMeMenu", typeof(Animator), typeof(SaveMeMenuController));
		Child(Child(Child(saveMe, "Panel"), "Time"), "Value", typeof(Text));
		Child(saveMe.transform.Find("Panel").gameObject, "VideoButton", typeof(Image), typeof(Button));
		saveMe.SetActive(false);
		scene.saveMeMenu = saveMe.GetComponent<SaveMeMenuController>();

		var over = Child(canvas, "GameOverMenu", typeof(GameOverMenuController));
		var param = Child(over, "Param");
		foreach (var value in new[] { "Score", "Best" })
			Child(Child(param, value), "Value", typeof(Text));
		Child(Child(param, "Coin"), "Text", typeof(Text));
		Child(over, "Firework").SetActive(false);
		var overMenu = over.GetComponent<GameOverMenuController>();
		overMenu.ParamTranform = (RectTransform)param.transform;
		overMenu.TitleTransform = (RectTransform)Child(over, "Title").transform;
		overMenu.X2Tranform = (RectTransform)Child(over, "X2").transform;
		overMenu.ButtonsTransform = (RectTransform)Child(over, "Buttons").transform;
		over.SetActive(false);
		scene.gameOverMenu = overMenu;
	}

	/// <summary>Loads PlayingScene and runs until the player stands and a bot has come.</summary>
	protected void StartEndless(float waveWait = 1, System.Action prefabs = null)
	{
		// A static flag another test's guide may have left set.
		GamePlayGuideController.inGuide = false;
		RegisterBackgroundMusic();
		World.Build(() => { RegisterPrefabs(); prefabs?.Invoke(); });
		World.Scene("PlayingScene", () => PlayingScene(waveWait));
		Scenes.LoadScene("PlayingScene");
		World.Step(3);
		game = Object.FindObjectOfType<PlayingSceneController>();
	}

	protected StickmanArcherCharacter Bot()
	{
		return Object.FindObjectsOfType<StickmanArcherCharacter>().First(c => c != game.player && c.archer != null && c.archer.alive);
	}

	/// <summary>The player pulls back 100 pixels and lets go; returns the arrow once it has flown a
	/// few frames.</summary>
	protected static ArrowController Shoot()
	{
		var console = Object.FindObjectOfType<DragConsoleController>();
		Input.mousePosition = new Vector3(600, 300);
		console.startDrag();
		Input.mousePosition = new Vector3(500, 300);
		console.Dragging();
		console.stopDrag();
		World.Run(0.6f);
		return Arrow(LayerMask.NameToLayer("ArrowA"));
	}

	/// <summary>Runs until a bot shoots; returns its arrow once it has flown a few frames.</summary>
	protected static ArrowController BotArrow()
	{
		while (Arrow(LayerMask.NameToLayer("ArrowB")) == null)
			World.Step();
		World.Step(3);
		return Arrow(LayerMask.NameToLayer("ArrowB"));
	}

	protected static ArrowController Arrow(int layer)
	{
		return Object.FindObjectsOfType<ArrowController>().LastOrDefault(a => a.gameObject.layer == layer && a.status == ArrowController.ArrowStatus.simulating);
	}

	/// <summary>The engine's contact of the arrow, flying head on, with a part of a stickman.</summary>
	protected static void Hit(ArrowController arrow, StickmanArcherCharacter target, string part)
	{
		var collider = target.archer.transform.Find(part).GetComponent<Collider2D>();
		arrow.SendMessage("OnCollisionEnter2D", new Collision2D(collider, arrow.transform.rotation * Vector3.right * -500));
	}
}

public class EndlessPlayTests : EndlessWorld
{
	void KillBot(StickmanArcherCharacter bot, string lastPart = "Body")
	{
		Hit(Shoot(), bot, "Body");
		World.Run(0.3f);
		Hit(Shoot(), bot, lastPart);
		World.Step();
	}

	/// <summary>Two hits of the player's arrows kill the bot: the spawner's die event scores it and
	/// a new bot comes 2 s later.</summary>
	[Fact]
	public void PlayersArrowsKillABotAndScore()
	{
		StartEndless();
		var bot = Bot();
		KillBot(bot);

		Assert.False(bot.archer.alive);
		Assert.Equal(1, game.score);
		Assert.Equal("1", GameObject.Find("ScoreBar/Value").GetComponent<Text>().text);
		World.Run(2.1f);
		Assert.NotEqual(bot, Bot());
	}

	/// <summary>Stickmen whose bow carries no weapon identifier shoot as well; an arrow whose ray
	/// misses the part it touched, off the canvas plane, sticks where it touched.</summary>
	[Fact]
	public void ArrowsFlyFromABowWithoutIdentifierAndStickWhereTheyTouch()
	{
		StartEndless(prefabs: () => Object.DestroyImmediate(Resources.Load<StickmanArcherCharacter>("Bowman").GetComponentInChildren<WeaponIdentifier>()));
		var arrow = Shoot();
		Assert.NotNull(arrow);
		arrow.transform.position += new Vector3(0, 0, 5);
		World.Step(3);
		var body = Bot().archer.transform.Find("Body");
		body.position += new Vector3(0, 300);
		Hit(arrow, Bot(), "Body");
		Assert.True(Vector2.Distance(arrow.transform.position, body.position) < 100);
	}

	[Fact]
	public void AHeadshotKillScoresTwo()
	{
		StartEndless();
		KillBot(Bot(), "Head");

		Assert.Equal(2, game.score);
		Assert.Equal(1, game.atomscore);
		Assert.Equal("2", GameObject.Find("ScoreBar/Value").GetComponent<Text>().text);
	}

	/// <summary>A kill after the wave timer has run out stops the main spawner and brings a bot to
	/// each side spawner; their kills score too.</summary>
	[Fact]
	public void AKillAfterTheWaveTimerBringsTwoSideBots()
	{
		StartEndless(waveWait: 0);
		KillBot(Bot());
		World.Run(10.1f);

		Assert.False(game.mainAutomatic.Spawning);
		var sides = new[] { game.AutomaticStickmanCenter, game.AutomaticStickmanSide };
		Assert.All(sides, side => Assert.True(side.Spawning));
		var bot = sides[0].GetComponentInChildren<StickmanArcherCharacter>();
		Assert.True(bot.archer.alive);
		KillBot(bot);
		Assert.Equal(2, game.score);
	}

	void KillPlayer()
	{
		var player = game.player;
		Hit(BotArrow(), player, "Body");
		Hit(BotArrow(), player, "Body");
	}

	/// <summary>The player's death opens the revive menu; declining it ends the run: the score is
	/// paid in coins (twice the score, plus the first play of the day) and the best score kept.</summary>
	[Fact]
	public void PlayersDeathOffersAReviveAndDecliningEndsInGameOver()
	{
		GamePref.updateScore(5);
		StartEndless();
		KillBot(Bot());
		KillPlayer();
		World.Run(1.6f);
		var saveMe = Object.FindObjectOfType<SaveMeMenuController>();
		Assert.NotNull(saveMe);
		Assert.False(PlayingSceneController.playing);

		saveMe.closeMenu();
		World.Step();
		var over = Object.FindObjectOfType<GameOverMenuController>();
		Assert.Equal("1", over.transform.Find("Param/Score/Value").GetComponent<Text>().text);
		Assert.Equal("5", over.transform.Find("Param/Best/Value").GetComponent<Text>().text);
		Assert.Equal(300 + 2 + FirstPlayButtonController.rewardCoin, GamePref.getCoin());
		Assert.Equal(5, GamePref.getScore());

		// The double-coin button pays the score's coins once more, then hides.
		over.DuplicateCoin();
		over.DuplicateCoin();
		Assert.Equal(300 + 4 + FirstPlayButtonController.rewardCoin, GamePref.getCoin());
		Assert.Equal((4 + FirstPlayButtonController.rewardCoin).ToString(), over.transform.Find("Param/Coin/Text").GetComponent<Text>().text);
		Assert.False(over.transform.Find("X2").gameObject.activeSelf);
	}

	/// <summary>A run with a trial weapon plays it, and its game over first asks to buy it: "buy"
	/// opens the weapon shop on it, beside the game-over menu. The next run has the own weapon.</summary>
	[Fact]
	public void ATrialRunEndsAskingToBuyTheWeapon()
	{
		WeaponPref.TrialWeapon = 2;
		StartEndless();
		Assert.StartsWith("Snowboy", game.player.name);
		KillPlayer();
		World.Run(1.6f);
		Object.FindObjectOfType<SaveMeMenuController>().closeMenu();

		Assert.Null(Object.FindObjectOfType<GameOverMenuController>());
		var buttons = Object.FindObjectOfType<YesNoPopup>().GetComponentsInChildren<Button>();
		Assert.Equal(new[] { "购买", "取消" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
		buttons[0].onClick.Invoke();
		Assert.NotNull(Object.FindObjectOfType<GameOverMenuController>());
		Assert.NotNull(Object.FindObjectOfType<ShopCoinController>());
		Assert.Equal(2, ShopCoinController.PreferWeaponID);
		World.Step(3);
		Assert.Equal(-1, ShopCoinController.PreferWeaponID);

		game.resetGame();
		World.Step(3);
		Assert.StartsWith("Bowman", Object.FindObjectOfType<PlayingSceneController>().player.name);
	}

	/// <summary>500 coins buy a revive: a new, shielded player stands and play goes on; only the
	/// first death is offered a revive, the next ends the run.</summary>
	[Fact]
	public void CoinsBuyOneReviveAndTheNextDeathEndsTheRun()
	{
		GamePref.addCoin(200);
		StartEndless();
		var first = game.player;
		KillPlayer();
		World.Run(1.6f);
		Object.FindObjectOfType<SaveMeMenuController>().buyByCoin();
		World.Step(2);

		Assert.Equal(0, GamePref.getCoin());
		Assert.True(PlayingSceneController.playing);
		Assert.NotEqual(first, game.player);
		Assert.True(game.player.archer.alive);
		Assert.NotNull(game.player.GetComponentInChildren<ShieldController>());
		World.Run(5.5f);
		Assert.Null(game.player.GetComponentInChildren<ShieldController>());
		Assert.Null(Object.FindObjectOfType<SaveMeMenuController>());

		KillPlayer();
		World.Run(1.6f);
		Assert.Null(Object.FindObjectOfType<SaveMeMenuController>());
		Assert.NotNull(Object.FindObjectOfType<GameOverMenuController>());
	}

	/// <summary>Once the connection check finishes, the revive menu's video button is tappable; the
	/// video revives the player: a new, shielded player stands, the score is kept, no coins go.</summary>
	[Fact]
	public void TheVideoButtonBecomesTappableAndTheVideoRevivesThePlayer()
	{
		StartEndless();
		KillBot(Bot());
		var first = game.player;
		KillPlayer();
		World.Run(1.6f);
		var saveMe = Object.FindObjectOfType<SaveMeMenuController>();
		World.Step(3);
		Assert.True(saveMe.transform.Find("Panel/VideoButton").GetComponent<Button>().interactable);

		saveMe.buyByAds();
		World.Step(2);
		Assert.True(PlayingSceneController.playing);
		Assert.NotEqual(first, game.player);
		Assert.True(game.player.archer.alive);
		Assert.NotNull(game.player.GetComponentInChildren<ShieldController>());
		Assert.Equal(1, game.score);
		Assert.Equal(300, GamePref.getCoin());
	}

	/// <summary>Diamonds buy a revive only once billing pays; the purchase then revives the first
	/// death of later runs by itself.</summary>
	[Fact]
	public void ADiamondReviveNeedsAPaidPurchaseAndThenRevivesByItself()
	{
		IAP.init();
		StartEndless();
		KillPlayer();
		World.Run(1.6f);
		var saveMe = Object.FindObjectOfType<SaveMeMenuController>();
		saveMe.AlwaysReviveButton();
		World.Step();
		Assert.False(PlayingSceneController.playing);
		Assert.True(saveMe.gameObject.activeSelf);

		UnityEngine.Purchasing.StandInStore.TestPurchasesPaid = true;
		saveMe.AlwaysReviveButton();
		World.Step();
		Assert.True(PlayingSceneController.playing);
		Assert.True(game.player.archer.alive);

		game.resetGame();
		World.Step(3);
		game = Object.FindObjectOfType<PlayingSceneController>();
		KillPlayer();
		World.Run(2.1f);
		Assert.True(PlayingSceneController.playing);
		Assert.True(game.player.archer.alive);
		Assert.Null(Object.FindObjectOfType<SaveMeMenuController>());
	}

	/// <summary>With fewer than 500 coins the revive is refused and the coin shop opens; the menu
	/// stays until its 10 s countdown runs out, which ends the run.</summary>
	[Fact]
	public void TooFewCoinsRefuseTheReviveAndTheCountdownEndsTheRun()
	{
		StartEndless();
		KillPlayer();
		World.Run(1.6f);
		var saveMe = Object.FindObjectOfType<SaveMeMenuController>();
		saveMe.buyByCoin();
		World.Step();

		Assert.Equal(300, GamePref.getCoin());
		Assert.NotNull(Object.FindObjectOfType<ShopCoinController>());
		Assert.False(PlayingSceneController.playing);
		Assert.True(saveMe.gameObject.activeSelf);
		World.Run(10.2f);
		Assert.False(saveMe.gameObject.activeSelf);
		Assert.NotNull(Object.FindObjectOfType<GameOverMenuController>());
	}

	/// <summary>A video that fails gives the revive menu a fresh 10 s countdown, which then ends the
	/// run; the diamond revive menu does the same.</summary>
	[Fact]
	public void AFailedVideoRestartsTheReviveCountdown()
	{
		void FailedVideo(GameObject menu, System.Action buyByAdsFailed)
		{
			World.Run(8f);
			// The video was asked for, which stops the countdown, and failed.
			menu.transform.Find("Panel/Time/Value").GetComponent<CountdownController>().stop = true;
			buyByAdsFailed();
			World.Run(9.5f);
			Assert.True(menu.activeSelf);
			World.Run(0.7f);
			Assert.False(menu.activeSelf);
		}
		StartEndless();
		KillPlayer();
		World.Run(1.6f);
		var saveMe = Object.FindObjectOfType<SaveMeMenuController>();
		FailedVideo(saveMe.gameObject, saveMe.buyByAdsFailed);
		Assert.NotNull(Object.FindObjectOfType<GameOverMenuController>());

		SaveMeMenuController2 diamondMenu = null;
		World.Build(() =>
		{
			var menu = Child(GameObject.Find("Canvas"), "SaveMeMenu2", typeof(Animator));
			Child(Child(Child(menu, "Panel"), "Time"), "Value", typeof(Text));
			diamondMenu = menu.AddComponent<SaveMeMenuController2>();
			diamondMenu.DiamondNumber = Child(menu, "Diamonds", typeof(Text)).GetComponent<Text>();
		});
		diamondMenu.startUI();
		FailedVideo(diamondMenu.gameObject, diamondMenu.buyByAdsFailed);
	}

	/// <summary>Kills make the bots shoot better and faster at 7, 10, 20 and 30, bring a barrier
	/// and a reward item, and give later bots more health at 50 and 60.</summary>
	[Fact]
	public void KillsRaiseDifficultyAtTheirThresholds()
	{
		// A reward item comes only while two kinds of item are low.
		ItemPref.addHealthItem(-5);
		ItemPref.addShieldItem(-5);
		StartEndless();
		var bot = Bot();
		System.Action<int> killTo = kills => { while (game.atomscore < kills) game.mainAutomatic.dieEvent.Invoke(bot); };

		killTo(6);
		Assert.Equal((3, 6, 4.5f), (AutomaticStickmanController.perfectShotCountMin, AutomaticStickmanController.perfectShotCountMax, AutomaticStickmanController.shootDelay));
		killTo(7);
		Assert.Equal((2, 4, 4.5f), (AutomaticStickmanController.perfectShotCountMin, AutomaticStickmanController.perfectShotCountMax, AutomaticStickmanController.shootDelay));
		killTo(10);
		Assert.Equal((1, 4, 3.5f), (AutomaticStickmanController.perfectShotCountMin, AutomaticStickmanController.perfectShotCountMax, AutomaticStickmanController.shootDelay));
		killTo(20);
		Assert.Equal((1, 3, 3.5f), (AutomaticStickmanController.perfectShotCountMin, AutomaticStickmanController.perfectShotCountMax, AutomaticStickmanController.shootDelay));
		killTo(30);
		Assert.Equal(3f, AutomaticStickmanController.shootDelay);
		Assert.Equal(30, game.mainAutomatic.Difficulity);
		killTo(32);
		Assert.Single(Object.FindObjectsOfType<BarrierRotateController>().Cast<MonoBehaviour>().Concat(Object.FindObjectsOfType<BarrierVerticalController>()));
		Assert.Contains(game.videoRewardSpawner.transform.Cast<Transform>(), t => t.name == "RewardItem(Clone)");

		var healthScales = Object.FindObjectsOfType<AutomaticSpawnController>().Select(s => s.automaticStickarcher.GetComponent<StickmanUpdater>());
		killTo(49);
		Assert.All(healthScales, u => Assert.Equal(1f, u.healthScale));
		killTo(50);
		Assert.Single(healthScales, u => u.healthScale == 1.5f);
		killTo(60);
		Assert.Equal(2, healthScales.Count(u => u.healthScale == 1.5f));
	}
}
