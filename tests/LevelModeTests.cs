/*
 * Level mode is driven end to end through real scene builders: the constructor resets static state
 * and registers the prefabs and the two scene builders with World. Each test then loads a scene,
 * steps simulated time, and acts through the same entry points the UI would call. Pull, Shoot,
 * Hit, KillBots and KillPlayer stand in for the player's input and the physics contacts. Static
 * state carries over from one scene load to the next: prefs, GamePref money, StageList and the
 * bots' difficulty fields. Many assertions therefore read values that an earlier scene in the same
 * test wrote.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Scenes = UnityEngine.SceneManagement.SceneManager;

/// <summary>Level mode: the stage map in the start scene, a level played to its win or its loss, and the result screens.</summary>
public class LevelModeTests : TestWorld
{
	/// <summary>
	/// Runs before every test, so each test starts from emptied prefs and the same scene builders.
	/// The static reset has to happen before any scene asks for the stage list.
	/// </summary>
	public LevelModeTests()
	{
		// As on a fresh launch: the stage list is built again from the emptied prefs (which unlocks stage 1)
		// and the flags other scenes leave behind start false.
		typeof(StageList).GetField("_levels", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// The chained assignment clears inGuide first and then playing, both to false.
		PlayingSceneController.playing = GamePlayGuideController.inGuide = false;
		// Prefabs are registered first so that both scene builders and any Resources-style load
		// during play can find them by name.
		World.Build(Prefabs);
		World.Scene("StartScene", BuildMap);
		World.Scene("LevelPlaying", BuildLevel);
	}

	// ---- the prefabs: background music, the stickman every weapon name loads, its arrow and shield ----
	static void Prefabs()
	{
		// Inherited helper from TestWorld.
		RegisterBackgroundMusic();
		// An empty object under this name is enough to satisfy the load the comment above
		// mentions.
		World.Prefab("JointedStickman", new GameObject("JointedStickman"));

		var arrow = new GameObject("Arrow", typeof(RectTransform), typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(BoxCollider2D)).AddComponent<ArrowController>();
		// Gives the arrow a 100 by 10 rect, so it has a body length for its collider and joint.
		arrow.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 10f);
		arrow.destroyDelay = 10f;
		// Both fields share one empty array, so the arrow neither ignores nor collides by tag.
		arrow.ignoreTags = arrow.collidableTags = new string[0];
		World.Prefab("Arrow", arrow);
		// World.Prefab hands back the object it registered, which lets the shield be wired into
		// the stickman below.
		var shield = World.Prefab("Shield", new GameObject("Shield", typeof(CircleCollider2D)).AddComponent<ShieldController>());

		var stickman = new GameObject("Stickman", typeof(RectTransform), typeof(AudioSource)).AddComponent<StickmanArcherCharacter>();
		stickman.shieldPrefab = shield;
		var archer = Child(stickman.gameObject, "Archer", typeof(StickmanArcherController), typeof(Animation));
		// The archer needs 0.2 s to load an arrow; Pull waits 0.7 s after release, which covers
		// it.
		archer.GetComponent<StickmanArcherController>().arrowLoadingTime = 0.2f;
		archer.GetComponent<StickmanArcherController>().destroyDelay = -1f; // a dead archer is left lying
		// Each state the archer plays gets a 0.3 s clip, so animation-driven steps finish within
		// the waits used below.
		foreach (var state in new[] { "Idle", "Bowing", "Pulling", "Shot", "beHit" })
			archer.GetComponent<Animation>().AddClip(new AnimationClip { length = 0.3f }, state);
		Child(archer, "Body", typeof(BoxCollider2D), typeof(CharacterDamageReceiver));
		Child(archer, "Head", typeof(CircleCollider2D), typeof(CharacterDamageReceiver));
		// The bow's ArrowPoint fires the arrow prefab through its RectTransform, the type the
		// generator's field takes.
		Child(Child(archer, "Bow", typeof(WeaponIdentifier)), "ArrowPoint", typeof(WeaponGenerator)).GetComponent<WeaponGenerator>().arrowPrefab = arrow.GetComponent<RectTransform>();
		var health = Child(stickman.gameObject, "Health", typeof(HealthController));
		health.GetComponent<HealthController>().maximumHealth = 100f;
		Child(health, "Top", typeof(Image));
		// The true argument includes inactive children, so every part of the template lands on the
		// same layer.
		foreach (var t in stickman.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = 5;
		// One stickman serves every weapon, so whichever weapon ID is active, the same rig is
		// loaded.
		foreach (var weapon in WeaponPref.weapons) World.Prefab(weapon.resourceName, stickman);
	}

	/// <summary>
	/// Each scene needs a camera tagged MainCamera so that Camera.main finds it, and a canvas for
	/// the UI.
	/// </summary>
	static GameObject Canvas()
	{
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		// At this scale, a local offset of 500 on a direct child is 5 world units.
		canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
		return canvas;
	}

	/// <summary>
	/// Adds a named child carrying a Text and returns that Text, for labels that are read back by
	/// name or through fields.
	/// </summary>
	static Text Label(Component parent, string name) { return Child(parent.gameObject, name, typeof(Text)).GetComponent<Text>(); }

	// ---- the stage map: one package of three stage slots, the carousel and the user level view ----
	static void BuildMap()
	{
		var canvas = Canvas();
		// The template button is filled per stage by the package; its lists have one entry each,
		// for one label and one medal.
		var template = Child(canvas, "StageButton", typeof(SelectStageButtonController)).GetComponent<SelectStageButtonController>();
		template.LevelNameTexts = new[] { Label(template, "Number") };
		template.MedalImages = new[] { Child(template.gameObject, "Medal", typeof(Image)).GetComponent<Image>() };
		template.ActiveTransform = Child(template.gameObject, "Active").transform;
		template.LockTransform = Child(template.gameObject, "Lock").transform;
		// The template stays inactive so that only the copies made from it appear in the scene.
		template.gameObject.SetActive(false);

		var map = Child(canvas, "GameMap", typeof(GameMap_LevelPanelController)).GetComponent<GameMap_LevelPanelController>();
		var scroll = Child(map.gameObject, "ScrollView", typeof(ScrollRect)).GetComponent<ScrollRect>();
		scroll.content = Child(scroll.gameObject, "Content").GetComponent<RectTransform>();
		var package = Child(scroll.content.gameObject, "Package", typeof(SelectStageButtonPackageController)).GetComponent<SelectStageButtonPackageController>();
		package.LeftClamp = Child(package.gameObject, "LeftClamp").transform;
		package.RightClamp = Child(package.gameObject, "RightClamp").transform;
		package.Content = Child(package.gameObject, "Content").transform;
		package.Buttons = Enumerable.Range(0, 3).Select(i => Child(package.Content.gameObject, "Slot" + i, typeof(SelectStageButtonUpdater)).GetComponent<SelectStageButtonUpdater>()).ToArray();
		// Every slot clones the same template.
		foreach (var slot in package.Buttons) slot.Prefab = template;
		// The carousel arrows drive the same ScrollRect that holds the package.
		map.ButtonController = Child(map.gameObject, "Arrows", typeof(ScrollRectButtonController)).GetComponent<ScrollRectButtonController>();
		map.ButtonController.scrollRect = scroll;
		Child(map.ButtonController.gameObject, "Left", typeof(Button));
		Child(map.ButtonController.gameObject, "Right", typeof(Button));

		// The user level view shows the level name and a fill image; a later test reads it after a
		// win.
		var userLevel = Child(canvas, "UserLevel", typeof(LevelViewController)).GetComponent<LevelViewController>();
		userLevel.LevelName = Label(userLevel, "Level");
		userLevel.ImageTop = Child(userLevel.gameObject, "Top", typeof(Image)).GetComponent<Image>();
	}

	// ---- the level scene ----
	static void BuildLevel()
	{
		var canvas = Canvas();
		// The scene controller and its score manager sit on one object, and Score points at that
		// sibling component.
		var scene = Child(canvas, "LevelPlayingScene", typeof(LevelPlayingSceneController), typeof(LevelPlayingScoreManager)).GetComponent<LevelPlayingSceneController>();
		scene.Score = scene.GetComponent<LevelPlayingScoreManager>();
		scene.LevelName = Label(canvas.transform, "LevelName");
		scene.LifeTimeUI = Child(canvas, "Lifetime", typeof(LevelPlayingLifetimeViewController)).GetComponent<LevelPlayingLifetimeViewController>();
		scene.LifeTimeUI.text = Label(scene.LifeTimeUI, "Text");
		// Text("ScoreBar/Value") finds this label by its path.
		Label(Child(canvas, "ScoreBar", typeof(ScoreBarController)).transform, "Value");

		var player = Child(Child(canvas, "PlayerSide"), "Player");
		player.transform.localPosition = new Vector3(-500f, 0f, 0f);
		// The player template holds the drag console, whose stickman is the updater that the
		// generator's copies bring to life.
		var console = Child(player, "DragConsole", typeof(DragConsoleController)).GetComponent<DragConsoleController>();
		console.stickman = Child(player, "Stickman", typeof(StickmanUpdater)).GetComponent<StickmanUpdater>();
		console.stickman.onDieDestroyTime = -1f; // the dead player lies until the next one replaces it
		foreach (var name in new[] { "Pointer-Start", "Pointer-End", "Line" }) Child(console.gameObject, name, typeof(Image));
		// The player is kept inactive as a template; the generator spawns active copies of it.
		player.SetActive(false);
		scene.PlayerGenerator = Child(canvas, "PlayerGenerator", typeof(LevelPlayingScenePlayerGenerator)).GetComponent<LevelPlayingScenePlayerGenerator>();
		scene.PlayerGenerator.playerPrefab = player.transform;

		scene.BotGenerator = Child(canvas, "BotGenerator", typeof(LevelPlayingSceneBotGenerator)).GetComponent<LevelPlayingSceneBotGenerator>();
		// The single-bot spawner sits at x = +500, opposite the player at -500.
		scene.BotGenerator.mainAutomatic = Spawner(Child(canvas, "AutomaticStickman"));
		scene.BotGenerator.mainAutomatic.dieEvent.AddListener(scene.BotGenerator.AddDifficulity); // as the scene wires it; the pair spawners, copies of this one, carry it too
		scene.BotGenerator.BarrierRotate = Child(canvas, "BarrierRotate", typeof(BarrierRotateController), typeof(Animator)).GetComponent<BarrierRotateController>();
		scene.BotGenerator.BarrierVertical = Child(canvas, "BarrierVertical", typeof(BarrierVerticalController), typeof(Animator)).GetComponent<BarrierVerticalController>();
		scene.BotGenerator.BarrierRotate.Anim = scene.BotGenerator.BarrierRotate.GetComponent<Animator>();
		scene.BotGenerator.BarrierVertical.Anim = scene.BotGenerator.BarrierVertical.GetComponent<Animator>();
		// Both barriers start inactive, so nothing blocks arrows unless the bot generator turns
		// them on.
		scene.BotGenerator.BarrierRotate.gameObject.SetActive(false);
		scene.BotGenerator.BarrierVertical.gameObject.SetActive(false);
		// The pair's Center and Side children are empty anchors for the two-bot waves.
		var pair = Child(canvas, "TwoAutomaticStickman");
		Child(pair, "Center");
		Child(pair, "Side");

		scene.ItemPanel = Child(canvas, "ItemPanel", typeof(Animator), typeof(ItemPanelController)).GetComponent<ItemPanelController>();
		var powerIcons = Child(scene.ItemPanel.gameObject, "Power", typeof(ItemPanelPowerButtonController)).GetComponent<ItemPanelPowerButtonController>();
		powerIcons.IconNormal = Child(powerIcons.gameObject, "Normal").transform;
		powerIcons.IconPower = Child(powerIcons.gameObject, "Powered").transform;
		scene.ItemPanel.PowerButton = powerIcons;
		// The chained assignment stores one power button both in the generator and in the local
		// used below.
		var power = scene.PlayerGenerator.PlayerPower = Child(canvas, "PlayerPower", typeof(LevelPlayingPowerButton)).GetComponent<LevelPlayingPowerButton>();
		power.PlayerGenerator = scene.PlayerGenerator;
		power.ItemPanel = scene.ItemPanel;

		// The revive menu starts hidden; the scene shows it after the player dies, and the tests
		// read its active flag.
		var saveMe = Child(canvas, "SaveMe", typeof(SaveMeMenuController), typeof(Animator));
		var panel = Child(saveMe, "Panel");
		Label(Child(panel, "Time").transform, "Value");
		Child(panel, "VideoButton", typeof(Button));
		saveMe.SetActive(false);
		scene.saveMeMenu = saveMe.GetComponent<SaveMeMenuController>();

		var over = Child(canvas, "GameOver", typeof(LevelPlayingGameOverController)).GetComponent<LevelPlayingGameOverController>();
		// The game-over labels are compared in a fixed order by Texts in the loss test.
		over.ScoreText = Label(over, "Score"); over.HeadshotText = Label(over, "Headshot"); over.KillText = Label(over, "Kill");
		over.KillStreakText = Label(over, "KillStreak"); over.HitRateText = Label(over, "HitRate"); over.CoinText = Label(over, "Coin");
		over.CoinTransform = over.CoinText.transform;
		// Both result screens start inactive, and FindObjectOfType only finds them once the scene
		// turns them on.
		over.gameObject.SetActive(false);
		scene.GameOverUI = over;

		var win = Child(canvas, "GameWin", typeof(LevelPlayingGameWinController)).GetComponent<LevelPlayingGameWinController>();
		win.MedalImage = Child(win.gameObject, "Medal", typeof(Image)).GetComponent<Image>();
		win.MedalName = Label(win, "MedalName"); win.ScoreText = Label(win, "Score"); win.BestScoreText = Label(win, "BestScore");
		win.HeadshotText = Label(win, "Headshot"); win.KillText = Label(win, "Kill"); win.KillStreakText = Label(win, "KillStreak");
		win.HitRateText = Label(win, "HitRate"); win.CoinText = Label(win, "Coin"); win.EXPText = Label(win, "EXP");
		win.ParamTransform = Child(win.gameObject, "Params").GetComponent<RectTransform>();
		win.BottomButtonTransform = Child(win.gameObject, "Buttons").GetComponent<RectTransform>();
		win.CoinTransform = win.CoinText.GetComponent<RectTransform>();
		win.EXPTransform = win.EXPText.GetComponent<RectTransform>();
		win.LevelUp = Child(win.gameObject, "LevelUp", typeof(GameWinLevelUpController)).GetComponent<GameWinLevelUpController>();
		win.LevelUp.LevelName = Label(win.LevelUp, "Level");
		win.LevelUp.LevelUpName = Label(win.LevelUp, "LevelUp");
		win.LevelUp.LevelUpAnimation = Child(win.LevelUp.gameObject, "LevelUpAnimation", typeof(Animator)).GetComponent<Animator>();
		// The level-up animation is inactive until a level-up plays it.
		win.LevelUp.LevelUpAnimation.gameObject.SetActive(false);
		win.LevelUp.TopImage = Child(win.LevelUp.gameObject, "Top", typeof(Image)).GetComponent<Image>();
		win.LevelUp.Seperate = Child(win.LevelUp.gameObject, "Seperate").GetComponent<RectTransform>();
		// The win screen's coin and EXP rects come from their labels, so hiding EXPTransform hides
		// the EXP text itself.
		win.gameObject.SetActive(false);
		scene.GameWinUI = win;
	}

	// A spawner rect on the right holding its inactive bot template (spawned stickmen face left).
	static AutomaticSpawnController Spawner(GameObject go)
	{
		// The spawner rect stands at +500 and is 300 by 300, on the right, facing the player.
		go.transform.localPosition = new Vector3(500f, 0f, 0f);
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 300f);
		var bot = Child(go, "Stickman", typeof(StickmanUpdater), typeof(AutomaticStickmanController));
		// The chained assignment sets watchRight and then normalType, both to false.
		bot.GetComponent<StickmanUpdater>().normalType = bot.GetComponent<StickmanUpdater>().watchRight = false;
		bot.GetComponent<AutomaticStickmanController>().stickmanUpdater = bot.GetComponent<StickmanUpdater>();
		// The bot template stays inactive and the spawner makes active copies of it.
		bot.SetActive(false);
		var movePoint = Child(go, "StickmanMovePoint"); // the path a moving bot walks
		Child(movePoint, "Up").transform.localPosition = new Vector3(0f, 100f, 0f);
		Child(movePoint, "Down").transform.localPosition = new Vector3(0f, -100f, 0f);
		var spawner = go.AddComponent<AutomaticSpawnController>();
		// An empty curve, so the spawner's pair timing has a curve to evaluate without any data
		// from a scene file.
		spawner.TwoStickanPeriodCurve = new AnimationCurve();
		return spawner;
	}

	// ---- what the player does and what the engine delivers ----
	static SelectStageButtonController Stage(int levelID)
	{
		// Single throws unless exactly one button carries the ID, so a duplicated or missing stage
		// fails the test at once.
		return Object.FindObjectsOfType<SelectStageButtonController>().Single(b => b.LevelID == levelID);
	}

	/// <summary>
	/// Loads the map, lets it build its buttons over five steps, clicks the stage and gives the
	/// level scene half a second to start.
	/// </summary>
	static void OpenMapAndChoose(int levelID)
	{
		Scenes.LoadScene("StartScene");
		World.Step(5);
		Stage(levelID).ButtonClicked();
		World.Run(0.5f);
	}

	/// <summary>The player drags on the console from one screen point to another and lets go; the
	/// arrow leaves after the shot clip. Returns the player's new arrow, if one left.</summary>
	static ArrowController Pull(Vector2 from, Vector2 to)
	{
		// The arrows that exist before the drag are remembered, so that only the arrow created by
		// this pull is returned.
		var console = Object.FindObjectOfType<DragConsoleController>();
		var before = Object.FindObjectsOfType<ArrowController>();
		Input.mousePosition = from;
		console.startDrag();
		Input.mousePosition = to;
		console.Dragging();
		console.stopDrag();
		// Covers the 0.2 s load and the 0.3 s clips before looking for the arrow.
		World.Run(0.7f);
		// Only arrows on the ArrowA layer count, so a bot's arrow that appears meanwhile is
		// ignored. The result is null when no player arrow left, and SingleOrDefault throws if two
		// did.
		return Object.FindObjectsOfType<ArrowController>().Except(before).SingleOrDefault(a => a.gameObject.layer == LayerMask.NameToLayer("ArrowA"));
	}

	/// <summary>
	/// This drag covers 200 by 50 screen units, long enough to fire, whereas the 5 by 2 drag in the
	/// win test is not.
	/// </summary>
	static ArrowController Shoot() { return Pull(new Vector2(900f, 500f), new Vector2(700f, 450f)); }

	// The engine's contact of a flying arrow with a collider, head on.
	static void Hit(ArrowController arrow, Collider2D target)
	{
		// Sends the contact message straight to the arrow, with a relative velocity of 500 along
		// its pointing direction, instead of waiting for physics to bring the two together.
		arrow.SendMessage("OnCollisionEnter2D", new Collision2D(target, arrow.transform.right * 500f));
	}

	/// <summary>
	/// Finds a collider by child name under the archer, such as "Body" or "Head" from the prefab
	/// above.
	/// </summary>
	static Collider2D Part(StickmanArcherCharacter stickman, string part) { return stickman.archer.transform.Find(part).GetComponent<Collider2D>(); }

	/// <summary>Shoots each bot in turn in the given part, waiting for the next one to come.</summary>
	static void KillBots(params string[] parts)
	{
		foreach (var part in parts)
		{
			StickmanArcherCharacter bot = null; // a pair of spawners may leave a moment with none, or two
			// Checks, then steps once per try, for at most 900 steps. If no live bot appears by
			// then, bot stays null and Part throws.
			for (int i = 0; i < 900 && bot == null; i++, World.Step())
				bot = Object.FindObjectsOfType<AutomaticStickmanController>().Select(b => b.archer).FirstOrDefault(a => a != null && a.archer.alive);
			// Each kill costs exactly one arrow, which the hit-rate figures below rely on.
			Hit(Shoot(), Part(bot, part));
			// Gives the death, the counters and the next spawn time to happen before the next part
			// is shot.
			World.Run(2.5f);
		}
	}

	/// <summary>Waits for a bot's arrow in flight and lets it reach the player's body.</summary>
	static void KillPlayer()
	{
		ArrowController arrow = null;
		// Waits up to 600 steps for a flying ArrowB arrow, the bots' side, and then forces its
		// contact with the player's body.
		for (int i = 0; i < 600 && arrow == null; i++, World.Step())
			arrow = Object.FindObjectsOfType<ArrowController>().FirstOrDefault(a => a.status == ArrowController.ArrowStatus.simulating && a.gameObject.layer == LayerMask.NameToLayer("ArrowB"));
		Hit(arrow, Part(Object.FindObjectOfType<DragConsoleController>().archerCharacter, "Body"));
	}

	/// <summary>
	/// GameObject.Find takes a hierarchy path such as "Lifetime/Text".
	/// </summary>
	static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	static string[] Texts(params Text[] texts) { return texts.Select(t => t.text).ToArray(); }

	// ---- jobs ----

	[Fact]
	public void TheMapOpensAnUnlockedStageWithItsBotsAndNotALockedOne()
	{
		// The stored value for LS1 is expected to show stage ID 1 with the golden medal, while
		// stage ID 0 has none.
		PlayerPrefs.SetInt("LS1", 7);
		Scenes.LoadScene("StartScene");
		World.Step(5);

		Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, 3).Select(i => Stage(i).LevelNameTexts[0].text));
		// With emptied prefs apart from LS1, only the third slot is locked.
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Stage(i).LockTransform.gameObject.activeSelf));
		Assert.Equal("Medal_Golden", Stage(1).MedalImages[0].sprite.name);
		Assert.False(Stage(0).MedalImages[0].gameObject.activeSelf);

		// Clicking a locked stage leaves the map scene loaded.
		Stage(2).ButtonClicked();
		World.Step();
		Assert.Equal("StartScene", Scenes.GetActiveScene().name);

		Stage(1).ButtonClicked();
		World.Run(0.5f);
		Assert.Equal("LevelPlaying", Scenes.GetActiveScene().name);
		Assert.Equal("关卡 2", Text("Canvas/LevelName"));
		// Stage ID 1 has five bots: the counter starts at 0/5 and MaximumStickman is 5, with one
		// bot on screen at the start.
		Assert.Equal("0/5", Text("Lifetime/Text"));
		Assert.Equal(5, Object.FindObjectOfType<LevelPlayingSceneBotGenerator>().MaximumStickman);
		Assert.Single(Object.FindObjectsOfType<AutomaticStickmanController>());
		Assert.True(Object.FindObjectOfType<DragConsoleController>().archerCharacter.archer.alive);
	}

	[Fact]
	public void KillingEveryBotWinsSavesTheResultAndUnlocksTheNextStage()
	{
		long coins = GamePref.getCoin();
		OpenMapAndChoose(0);
		Assert.Equal("关卡 1", Text("Canvas/LevelName"));

		// Hit rate counts only fired arrows: this pull fires none.
		Assert.Null(Pull(new Vector2(900f, 500f), new Vector2(895f, 498f))); // too short a pull: no arrow
		Assert.NotNull(Shoot()); // a miss: the arrow meets nothing
		KillBots("Body", "Head", "Body");
		Assert.Equal("3/3", Text("Lifetime/Text"));
		// Worked numbers: three kills, one of them a headshot, give the score 4.
		Assert.Equal("4", Text("ScoreBar/Value"));

		var win = Object.FindObjectOfType<LevelPlayingGameWinController>();
		Assert.NotNull(win);
		// The win screen stops time by setting timeScale to 0.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("<color=#000000>黄金</color>", win.MedalName.text);
		Assert.Equal("Medal_Golden", win.MedalImage.sprite.name);
		// Traced figures: 3 kills of which 1 is a head gives "1 (33%)"; one miss plus three hits
		// is 3 of 4 arrows, so 75%; the coin text matches what is added to the balance.
		Assert.Equal(new[] { "4", "4", "3", "1 (33%)", "75%", "+300 EXP", "208" },
			Texts(win.ScoreText, win.BestScoreText, win.KillText, win.HeadshotText, win.HitRateText, win.EXPText, win.CoinText));
		Assert.Equal("等级 1", win.LevelUp.LevelName.text);
		Assert.Equal(coins + 208, GamePref.getCoin());
		Assert.Equal(4, PlayerPrefs.GetInt("LS0"));
		// The next stage's key reads -1 after the win, which the map then shows unlocked.
		Assert.Equal(-1, PlayerPrefs.GetInt("LS1"));
		Assert.Equal(1, StageList.LastPlayLevel.value);
		Assert.Equal(300, UserLevelList.EXP.value);

		win.HomeButton();
		World.Step(5);
		Assert.Equal("StartScene", Scenes.GetActiveScene().name);
		Assert.False(Stage(1).LockTransform.gameObject.activeSelf);
		Assert.Equal("Medal_Golden", Stage(0).MedalImages[0].sprite.name);
		Assert.Equal("等级 1", Text("UserLevel/Level"));
		// Precision 3 compares the fill to three decimal places.
		Assert.Equal(0.3f, Object.FindObjectOfType<LevelViewController>().ImageTop.fillAmount, 3);
	}

	[Fact]
	public void DyingWhenTheReviveOfferRunsOutLosesAndTheGameOverButtonsWork()
	{
		long coins = GamePref.getCoin();
		OpenMapAndChoose(0);
		KillBots("Body");
		KillPlayer();
		World.Run(2f);
		// The revive offer appears two seconds after the player's death.
		Assert.True(Object.FindObjectOfType<SaveMeMenuController>().gameObject.activeSelf);

		World.Run(11f); // the offer's countdown runs out
		Assert.Null(Object.FindObjectOfType<SaveMeMenuController>());
		var over = Object.FindObjectOfType<LevelPlayingGameOverController>();
		Assert.NotNull(over);
		// One shot and one kill give a 100% hit rate, and 2 coins are paid even on a loss.
		Assert.Equal(new[] { "1", "1", "0", "100%", "2" }, Texts(over.ScoreText, over.KillText, over.HeadshotText, over.HitRateText, over.CoinText));
		Assert.Equal(coins + 2, GamePref.getCoin());
		Assert.Equal(-1, PlayerPrefs.GetInt("LS0"));
		// PlayerPrefs returns the default -2 only when LS1 was never written, so a loss unlocks
		// nothing.
		Assert.Equal(-2, PlayerPrefs.GetInt("LS1", -2));

		over.RetryButton();
		World.Run(0.5f);
		// Retry restores normal time and restarts the same stage's counter at 0/3.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("关卡 1", Text("Canvas/LevelName"));
		Assert.Equal("0/3", Text("Lifetime/Text"));
		// Taken again through the controller's static instance, since the retry built a fresh
		// level.
		over = LevelPlayingSceneController.i.GameOverUI;
		over.NextLevelButton();
		World.Run(0.5f);
		Assert.Equal("关卡 2", Text("Canvas/LevelName"));
		LevelPlayingSceneController.i.GameOverUI.HomeButton();
		World.Step();
		Assert.Equal("StartScene", Scenes.GetActiveScene().name);
	}

	[Fact]
	public void TheKillStreakShownIsTheBestRunOfKillsBetweenThePlayersDeaths()
	{
		OpenMapAndChoose(0);
		// Two kills, then a death, then one kill after the revive: the runs are 2 and 1, and the
		// best run, 2, is shown.
		KillBots("Body", "Body");
		KillPlayer();
		World.Run(2f);
		Object.FindObjectOfType<SaveMeMenuController>().buyByAds();
		// Gives the ad revive time to bring in the new player before the next shot.
		World.Run(1.5f);
		KillBots("Body");
		Assert.Equal("2", Object.FindObjectOfType<LevelPlayingGameWinController>().KillStreakText.text);
	}

	[Fact]
	public void NextOnTheLastStageReturnsToTheMenu()
	{
		// Sets the static Level directly, skipping the map, and loads the final stage.
		LevelPlayingSceneController.Level = StageList.levels[StageList.levels.Length - 1];
		Scenes.LoadScene("LevelPlaying");
		World.Run(0.5f);
		KillPlayer();
		// Waits past the revive offer's countdown so that the game-over screen is up.
		World.Run(13f); // the revive offer runs out
		Object.FindObjectOfType<LevelPlayingGameOverController>().NextLevelButton();
		World.Step();
		Assert.Equal("StartScene", Scenes.GetActiveScene().name);
	}

	[Fact]
	public void APlayerRevivedForCoinsWhoDiesAgainLosesWithNoSecondOffer()
	{
		GamePref.addCoin(500);
		long coins = GamePref.getCoin();
		OpenMapAndChoose(0);
		KillPlayer();
		World.Run(2f);
		Object.FindObjectOfType<SaveMeMenuController>().buyByCoin();
		// The coin revive takes 500 from the balance immediately.
		Assert.Equal(coins - 500, GamePref.getCoin());
		World.Run(1.5f);
		var player = Object.FindObjectOfType<DragConsoleController>().archerCharacter;
		Assert.True(player.archer.alive);
		// The revived player carries the shield prefab as a child.
		Assert.NotNull(player.GetComponentInChildren<ShieldController>());
		Assert.Null(Object.FindObjectOfType<SaveMeMenuController>());

		World.Run(6f); // the revival shield wears off
		KillPlayer();
		World.Run(2f);
		// After a paid revive, a second death goes straight to game over without the offer.
		Assert.Null(Object.FindObjectOfType<SaveMeMenuController>());
		Assert.NotNull(Object.FindObjectOfType<LevelPlayingGameOverController>());
	}

	[Fact]
	public void AReplayKeepsTheBestScoreAndPaysOnlyTheExperienceOfABetterMedal()
	{
		PlayerPrefs.SetInt("LS0", 5); // a diamond medal won before
		PlayerPrefs.SetInt("LS1", -1);
		UserLevelList.EXP.value = 450;
		long coins = GamePref.getCoin();
		OpenMapAndChoose(0);
		// Three body kills on stage ID 0 earn a silver medal, below the stored diamond, so the
		// best score 5 and LS0 stay as they were.
		KillBots("Body", "Body", "Body");
		var win = Object.FindObjectOfType<LevelPlayingGameWinController>();
		Assert.Equal(new[] { "<color=#000000>白银</color>", "3", "5", "6" }, Texts(win.MedalName, win.ScoreText, win.BestScoreText, win.CoinText));
		// Without a better medal no experience is paid, so the EXP line and the level-up panel
		// stay hidden and EXP remains 450.
		Assert.False(win.EXPTransform.gameObject.activeSelf);
		Assert.False(win.LevelUp.gameObject.activeSelf);
		Assert.Equal(coins + 6, GamePref.getCoin()); // no first-clear bonus
		Assert.Equal(450, UserLevelList.EXP.value);
		Assert.Equal(5, PlayerPrefs.GetInt("LS0"));
		// LastPlayLevel stays at stage ID 0, as the next stage was already unlocked.
		Assert.Equal(0, StageList.LastPlayLevel.value);

		win.RetryButton();
		World.Run(0.5f);
		KillBots("Head", "Head", "Head");
		win = Object.FindObjectOfType<LevelPlayingGameWinController>();
		// Three headshots beat the stored medal: score and best become 6, and 150 EXP is added,
		// taking 450 to 600.
		Assert.Equal(new[] { "<color=#C10000>Headshot Master</color>", "6", "6", "+150 EXP", "12" }, Texts(win.MedalName, win.ScoreText, win.BestScoreText, win.EXPText, win.CoinText));
		Assert.Equal(600, UserLevelList.EXP.value);
		Assert.Equal(6, PlayerPrefs.GetInt("LS0"));
	}

	[Fact]
	public void ThePowerShotFollowsTheRevivedPlayerAndSwitchesOffWhenNothingPays()
	{
		// Adding the negative of the balance zeroes it, so any cost the power shot could take from
		// coins can't be paid.
		GamePref.addCoin(-(int)GamePref.getCoin());
		PowerButtonPref.SetAuto(true);
		OpenMapAndChoose(0);
		var generator = LevelPlayingSceneController.i.PlayerGenerator;
		var power = LevelPlayingSceneController.i.ItemPanel.PowerButton;
		power.ButtonTouched();
		// Touching the power button switches the player to weapon ID 1.
		Assert.Equal(1, generator.player.archer.weaponID);
		Shoot();
		// After one powered shot the super damage item count reads 4, and the power flag stays on.
		Assert.Equal(4, ItemPref.getSuperDamageItem());
		Assert.True(PowerButtonPref.IsPower());

		var first = generator.player;
		KillPlayer();
		World.Run(2f);
		Object.FindObjectOfType<SaveMeMenuController>().buyByAds();
		World.Run(1.5f);
		// The ad revive spawns a new player object, which still starts with weapon ID 1 while
		// power is on.
		Assert.NotSame(first, generator.player);
		Assert.Equal(1, generator.player.archer.weaponID); // the new player is powered as it comes
		// Leaves exactly one super damage item, so the next shot uses it up with no coins to buy
		// more.
		PlayerPrefs.SetInt(ItemPref.superdamageKey, 1);
		Shoot();
		Assert.Equal(0, ItemPref.getSuperDamageItem());
		Assert.False(PowerButtonPref.IsPower());
		Assert.Equal(0, generator.player.archer.weaponID);
		// With the item count at 0, the shot switches power off: the flag, the weapon ID and the
		// icon all reset.
		Assert.False(power.IconPower.gameObject.activeSelf);
	}

	[Fact]
	public void EveryBotDeathRaisesTheDifficultyAndTheNextLevelStartsEasyAgain()
	{
		// Stage index 3 sends seven bots, so seven kills win it.
		LevelPlayingSceneController.Level = StageList.levels[3]; // stage 4: 7 bots, coming singly and in pairs
		Scenes.LoadScene("LevelPlaying");
		World.Run(0.5f);
		KillBots("Body", "Body", "Body", "Body", "Body", "Body");
		Assert.Equal("6/7", Text("Lifetime/Text"));
		// After six bot deaths the shared static shot-count range reads 3 to 6, and the seventh
		// death lowers it to 2 to 4.
		Assert.Equal((3, 6), (AutomaticStickmanController.perfectShotCountMin, AutomaticStickmanController.perfectShotCountMax));
		KillBots("Body");
		Assert.Equal((2, 4), (AutomaticStickmanController.perfectShotCountMin, AutomaticStickmanController.perfectShotCountMax));
		Assert.NotNull(Object.FindObjectOfType<LevelPlayingGameWinController>());

		Object.FindObjectOfType<LevelPlayingGameWinController>().RetryButton();
		World.Run(0.5f);
		// Retrying reloads the level, which puts the range back to 3 to 6 and the shoot delay to
		// 4.5.
		Assert.Equal((3, 6, 4.5f), (AutomaticStickmanController.perfectShotCountMin, AutomaticStickmanController.perfectShotCountMax, AutomaticStickmanController.shootDelay));
	}
}
