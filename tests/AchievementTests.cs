/*
 * Tests how the achievement list reacts to play and purchases, and how the start menu's popup
 * shows it. Kills, headshots, new best scores, online placings and coin purchases each raise
 * achievement counts, which the tests read back through each achievement's pref. The helpers build
 * bare prefab trees: stickmen for fights, and the achievement and open-chest popups for the UI.
 * Each tree is registered with World.Prefab before World.Build and World.Step create the scene
 * that loads it. Row, Text, Shown and Badge then read the built rows and the start button's
 * HighLight without going through the controllers' own state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AchievementTests : TestWorld
{
	static ArchievementList List { get { return ArchievementList.instance; } }
	/// <summary>
	/// Reads the progress stored for achievement id. For example, Count(6) is the new-best-score
	/// count checked in the high score test.
	/// </summary>
	static int Count(int id) { return List.archievements[id].script.pref.getValue(); }

	/// <summary>A stickman prefab as StickmanUpdater loads it: the character, its archer with a head and a body, the health bar.</summary>
	static void RegisterStickman(string name)
	{
		var root = World.Prefab(name, new GameObject(name, typeof(RectTransform)));
		var archer = Child(root, "Archer", typeof(Animation), typeof(StickmanArcherController), typeof(CharacterDamageReceiver));
		foreach (var clip in new[] { "Idle", "Bowing", "Pulling", "Shot", "beHit" })
			archer.GetComponent<Animation>().AddClip(new AnimationClip(), clip);
		Child(archer, "Head", typeof(BoxCollider2D));
		Child(archer, "Body", typeof(BoxCollider2D));
		var bar = Child(root, "Health", typeof(HealthController));
		// Shoot deals 10 damage, so with a maximum of 10 a single hit kills. The kill test relies
		// on this when it asserts the target dead after one Shoot.
		bar.GetComponent<HealthController>().maximumHealth = 10;
		Child(bar, "Top", typeof(Image));
		root.AddComponent<StickmanArcherCharacter>();
	}

	/// <summary>A stickman in play; the player's one has the DragConsoleController that aims it.</summary>
	static StickmanUpdater Stickman(GameObject canvas, string name, bool player)
	{
		var updater = Child(canvas, name, typeof(StickmanUpdater)).GetComponent<StickmanUpdater>();
		// Matches the name the prefab was registered under in RegisterStickman, so this updater
		// builds that stickman.
		updater.stickmanName = name;
		if (player)
		{
			var console = Child(canvas, "Console", typeof(DragConsoleController)).GetComponent<DragConsoleController>();
			foreach (var part in new[] { "Pointer-Start", "Pointer-End", "Line" }) Child(console.gameObject, part, typeof(Image));
			console.stickman = updater;
		}
		return updater;
	}

	/// <summary>An arrow of the shooter hitting a part of the target: its onHit gives the shooter's OnArrowHit (raising onArrowHit), then arrowHit.</summary>
	static void Shoot(StickmanUpdater shooter, StickmanUpdater target, string part)
	{
		var arrow = new GameObject("Arrow", typeof(RectTransform), typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(ArrowController)).GetComponent<ArrowController>();
		var hit = new Collision2D(target.stickman.archer.transform.Find(part).GetComponent<Collider2D>(), new Vector2(-1, 0));
		shooter.stickman.archer.onArrowHit.Invoke(10, arrow, hit);
		shooter.stickman.archer.arrowHit(10, arrow, hit);
	}

	/// <summary>An online finish in the top five counts for its place's achievement; a lower place
	/// counts for none.</summary>
	[Fact]
	public void AnOnlineTopPlaceCountsOnlyForItsOwnAchievement()
	{
		// Rank 2 raises only the achievement at index 20, which is 18 plus 2. Rank 7 lies past the
		// five online achievements at 18 to 22, so nothing changes and the slice reads 0, 0, 1, 0,
		// 0.
		List.setOnlineTopAchievement(2);
		List.setOnlineTopAchievement(7);
		Assert.Equal(new[] { 0, 0, 1, 0, 0 }, List.archievements.Skip(18).Take(5).Select(a => a.script.pref.getValue()));
	}

	[Fact]
	public void KillsAndHeadshotsByThePlayerMoveTheirAchievements()
	{
		// The player's prefab is registered under the name of the weapon that achievements 15 and
		// 16 ask for, so its kills count as kills with that weapon.
		string weapon = WeaponPref.weapons[List.AchievementWeaponKillEnemy()].resourceName;
		StickmanUpdater player = null, first = null, second = null, bot = null;
		World.Build(() =>
		{
			foreach (var name in new[] { weapon, "Enemy" }) RegisterStickman(name);
			World.Prefab("JointedStickman", new GameObject("JointedStickman"));
			var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
			player = Stickman(canvas, weapon, true);
			first = Stickman(canvas, "Enemy", false);
			second = Stickman(canvas, "Enemy", false);
			bot = Stickman(canvas, "Enemy", false);
		});
		World.Step();

		// A headshot kill with the achievement's weapon: kills 0-2, headshots 3-5, weapon kills 15-16.
		Shoot(player, first, "Head");
		Assert.False(first.stickman.archer.alive);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1 }, new[] { 0, 1, 2, 3, 4, 5, 15, 16 }.Select(Count));

		// A body kill with another weapon, then a bot's kill of the player: only the first counts, as a kill.
		player.stickman.weaponID = -1;
		Shoot(player, second, "Body");
		Shoot(bot, player, "Body");
		Assert.False(player.stickman.archer.alive);
		Assert.Equal(new[] { 2, 2, 2, 1, 1, 1, 1, 1 }, new[] { 0, 1, 2, 3, 4, 5, 15, 16 }.Select(Count));
	}

	[Fact]
	public void OnlyANewBestScoreCountsTowardsTheHighScoreAchievements()
	{
		// 5 is the first best score and counts once. 3 is lower and 5 only equals the best, so
		// neither counts, which leaves both 6 and 7 at 1. Then 8 beats 5 and raises achievement 6
		// to 2.
		GamePref.updateScore(5);
		GamePref.updateScore(3);
		GamePref.updateScore(5);
		Assert.Equal(new[] { 1, 1 }, new[] { Count(6), Count(7) });
		GamePref.updateScore(8);
		Assert.Equal(2, Count(6));
		Assert.Equal("Beat your best score 2 times", List.archievements[6].script.description());
	}

	/// <summary>The start menu's achievement button with its badge, and the popups a claim opens.</summary>
	static AchievementButtonController StartMenu()
	{
		// Both popups are registered before the start menu is built, because showing the list and
		// claiming a chest load them by name.
		RegisterAchievementPopup();
		RegisterOpenChestPopup();
		AchievementButtonController button = null;
		World.Build(() =>
		{
			var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
			button = Child(canvas, "Achievement Button", typeof(AchievementButtonController)).GetComponent<AchievementButtonController>();
			// The HighLight child is the badge that Badge reads.
			Child(button.gameObject, "HighLight", typeof(Image));
		});
		World.Step();
		return button;
	}

	/// <summary>The "Achievement" prefab: a scrolled list under "Content" holding the one template row that Awake copies.</summary>
	static void RegisterAchievementPopup()
	{
		var popup = World.Prefab("Achievement", new GameObject("Achievement", typeof(RectTransform), typeof(Animator)));
		var list = Child(Child(popup, "Content"), "List", typeof(ScrollRect));
		var controller = popup.AddComponent<ArchievementController>();
		controller.ScrollRect = list.GetComponent<ScrollRect>();
		// The list itself is the scroll content, so rows copied from the template sit under the
		// popup where Row finds them.
		controller.ScrollRect.content = list.GetComponent<RectTransform>();
		var row = Child(list, "Item", typeof(AchievementItemController));
		foreach (var name in new[] { "Description", "Coin", "Order" }) Child(row, name, typeof(Text));
		Child(Child(Child(row, "Count", typeof(Text)), "Process"), "Top", typeof(Image));
		Child(row, "Claim", typeof(Button));
		Child(row, "Nonclaim");
		var item = row.GetComponent<AchievementItemController>();
		item.ChestImage = Child(row, "Chest", typeof(Image)).GetComponent<Image>();
		item.ChestTranform = item.ChestImage.transform;
		// The chest starts hidden. The purchase test's check that row 17 shows it therefore
		// depends on the row's controller turning it on.
		item.ChestTranform.gameObject.SetActive(false);
	}

	static void RegisterOpenChestPopup()
	{
		var root = World.Prefab("Open Chest Popup", new GameObject("Open Chest Popup", typeof(RectTransform), typeof(Animator)));
		var chest = root.AddComponent<OpenChestPopupController>();
		chest.popup = root.AddComponent<Popup>();
		chest.popup.popupEvent = new Popup.Event { onPotentialShow = new UnityEvent(), onShow = new UnityEvent(), onPotentialHide = new UnityEvent(), onHide = new UnityEvent() };
		chest.chestImage = Child(root, "Chest", typeof(Image)).GetComponent<Image>();
		chest.OpenButtonTransform = Child(root, "Open").transform;
		chest.rewardedTransforms = new[] { Child(root, "Coins").transform, Child(root, "Champion").transform };
	}

	static AchievementItemController Row(int id)
	{
		// Inactive rows are searched too. Single throws unless exactly one row carries the id.
		return Object.FindObjectOfType<ArchievementController>().GetComponentsInChildren<AchievementItemController>(true).Single(r => r.achievementID == id);
	}

	static string Text(AchievementItemController row, string child) { return row.transform.Find(child).GetComponentInChildren<Text>().text; }
	static bool Shown(AchievementItemController row, string child) { return row.transform.Find(child).gameObject.activeSelf; }
	static bool Badge(AchievementButtonController button) { return button.transform.Find("HighLight").gameObject.activeSelf; }

	[Fact]
	public void ThePopupListsAllAndADailyClaimGrantsItsCoinsOnceAndClearsTheBadge()
	{
		// 50 kills reach achievement 0's target, which the row shows as 50/50. The achievement is
		// then claimable, and the badge is on before the popup opens.
		List.addKillEnemyArchievement(50);
		var button = StartMenu();
		Assert.True(Badge(button));
		button.showAchievement();
		World.Step(10);

		// 32 rows, one per achievement, the same count that DataTests asserts for the list.
		Assert.Equal(32, Object.FindObjectOfType<ArchievementController>().GetComponentsInChildren<AchievementItemController>(true).Length);
		AchievementItemController kills = Row(0), headshots = Row(3);
		Assert.Equal("Kill 50 enemies", Text(kills, "Description"));
		Assert.Equal("<color=\"#00ffff\">50</color>/50", Text(kills, "Count"));
		Assert.True(Shown(kills, "Claim") && !Shown(kills, "Nonclaim") && kills.IsClaimable);
		// The next kills row stays hidden until row 0 is claimed; the check after the claim shows
		// it active.
		Assert.False(Row(1).gameObject.activeSelf);
		Assert.Equal("Make 30 headshots", Text(headshots, "Description"));
		Assert.Equal("300", Text(headshots, "Coin"));
		Assert.True(!Shown(headshots, "Claim") && Shown(headshots, "Nonclaim"));

		kills.claim();
		Assert.Equal(500, GamePref.getCoin());
		Assert.False(kills.gameObject.activeSelf);
		Assert.True(Row(1).gameObject.activeSelf);
		Assert.False(Badge(button));
		// Closing and reopening the popup keeps the claimed row hidden, so the claim is
		// remembered.
		Object.FindObjectOfType<ArchievementController>().deactive();
		button.showAchievement();
		World.Step();
		Assert.False(kills.gameObject.activeSelf);
	}

	[Fact]
	public void ACoinPurchaseCompletesBuyCoinsWhoseClaimGivesItsChestAndWaitsForTheNextPurchase()
	{
		var button = StartMenu();
		IAP.init();
		World.Step();
		Assert.False(Badge(button));
		// Test purchases are paid, so purchase 0 completes at once, giving 1300 coins and
		// completing achievement 17, which turns the badge on.
		StandInStore.TestPurchasesPaid = true;
		GlobalFunction.purchase(0, success => { });
		Assert.Equal(1300, GamePref.getCoin());
		Assert.True(Badge(button));

		button.showAchievement();
		World.Step(10);
		var buyCoins = Row(17);
		Assert.Equal("Buy any coin pack", Text(buyCoins, "Description"));
		Assert.True(buyCoins.ChestTranform.gameObject.activeSelf);
		buyCoins.claim();
		World.Step();
		// The claim adds 1000 coins (1300 to 2300) and one chest of index 2, which the open-chest
		// popup then shows.
		Assert.Equal(2300, GamePref.getCoin());
		Assert.Equal(1, ShopChestPref.getChest(2));
		Assert.Equal(2, Object.FindObjectOfType<OpenChestPopupController>().chest.index);
		Assert.True(!Shown(buyCoins, "Claim") && Shown(buyCoins, "Nonclaim"));
		Assert.False(Badge(button));

		// A second purchase turns the badge on again, so the buy-coins achievement can be earned
		// again after each claim.
		GlobalFunction.purchase(1, success => { });
		Assert.True(Badge(button));
	}
}
