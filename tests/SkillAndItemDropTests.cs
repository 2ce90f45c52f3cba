using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Endless play: the armors' skills, the snowball, bombs, and the items that drop
/// into play and are picked up.</summary>
public class SkillAndItemDropTests : EndlessWorld
{
	/// <summary>The armor prefab "Stickman_id" that the player has bought and wears: its health, its
	/// skill's loading time, apply delay and clip, and the piece with the skill for the archer's body.</summary>
	static void WearArmor<T>(int index, float loading, System.Action<T> wire = null) where T : MonoBehaviour
	{
		ShopArmorList.armors[index].pref.buy();
		ShopArmorList.setCurrentArmor(index);
		World.Build(() =>
		{
			var armor = new GameObject("Stickman_" + ShopArmorList.armors[index].ID, typeof(RectTransform)).AddComponent<StickmanArcherCharacter>();
			Child(armor.gameObject, "Health", typeof(HealthController)).GetComponent<HealthController>().maximumHealth = 150;
			var info = armor.gameObject.AddComponent<StickmanSkillInformation>();
			info.SkillLoadingTime = loading;
			info.SkillApplyTime = 0.1f;
			info.SkillClip = new AnimationClip { length = 0.3f };
			var skill = Child(Child(Child(armor.gameObject, "Archer"), "Body"), "Piece", typeof(ArmorUpdateRegister), typeof(T)).GetComponent<T>();
			// Held above the bow, so the skill's ray misses the player's own arrow at the bow.
			skill.transform.localPosition = new Vector3(0, 50);
			wire?.Invoke(skill);
			World.Prefab(armor.name, armor);
		});
	}

	static Transform Part(GameObject parent, string name, params System.Type[] components) { return Child(parent, name, components).transform; }

	static void WearCowboy()
	{
		WearArmor<CowboySkillController>(5, 0.1f, cowboy =>
		{
			var shot = new GameObject("Shot").AddComponent<AnimateShotController>();
			shot.duration = 0.2f;
			foreach (var part in new[] { "Muzzle", "Projectile", "Impact" }) Part(shot.gameObject, part, typeof(ParticleSystem));
			(shot.MuzzleParticle, shot.ProjectileParticle, shot.ImpactParticle) = (shot.transform.GetChild(0), shot.transform.GetChild(1), shot.transform.GetChild(2));
			cowboy.ShotPrefab = World.Prefab("Cowboy Shot", shot);
		});
	}

	/// <summary>An object of the scene at x on the line from the player's skill to a bot moved to (600, 50).</summary>
	static GameObject At(float x, string name, params System.Type[] components)
	{
		var go = Child(GameObject.Find("Canvas"), name, components.Append(typeof(BoxCollider2D)).ToArray());
		go.transform.position = new Vector3(x, 50);
		go.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
		return go;
	}

	static BoomController Bomb(float radius)
	{
		var boom = new GameObject("Boom", typeof(RectTransform), typeof(BoxCollider2D)).AddComponent<BoomController>();
		boom.ignoreTags = new string[0];
		boom.affectArea = Part(boom.gameObject, "Area", typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
		boom.affectArea.radius = radius;
		boom.affectArea.isTrigger = true;
		(boom.Image, boom.ExplodeAnimation) = (Part(boom.gameObject, "Image"), Part(boom.gameObject, "Explode"));
		Part(boom.gameObject, "Exploder").gameObject.SetActive(false);
		return boom;
	}

	/// <summary>An item spawner of the scene dropping the given prefabs, the first after 0.5 s, then
	/// one every second.</summary>
	static ItemSpawnController Spawner(params Transform[] items)
	{
		var go = Child(GameObject.Find("Canvas"), "ItemSpawner");
		go.SetActive(false);
		var spawner = go.AddComponent<ItemSpawnController>();
		(spawner.items, spawner.delayFirst, spawner.delayRangeMin, spawner.delayRangeMax) = (items, 0.5f, 1, 1);
		go.SetActive(true);
		return spawner;
	}

	/// <summary>The player's skill fires once its reload is over and the archer stands idle, as after
	/// a shot; the cowboy's shot lands 50 damage, so a wounded bot dies of it and scores.</summary>
	[Fact]
	public void ACowboyShotFinishesTheWoundedBotAndScores()
	{
		WearCowboy();
		StartEndless();
		var bot = Bot();
		World.Run(0.5f);
		Assert.False(game.player.archer.UsingSkill);
		Hit(Shoot(), bot, "Body");
		Assert.True(game.player.archer.UsingSkill);
		Assert.Equal(50, bot.health.currentHealth);
		World.Run(0.3f);

		Assert.False(bot.archer.alive);
		Assert.Equal(1, game.score);
	}

	/// <summary>An archer without the ragdoll's start generator applies its skill as well, and is
	/// free to shoot once it ends.</summary>
	[Fact]
	public void AnArcherWithoutAStartGeneratorFinishesItsSkill()
	{
		WearCowboy();
		StartEndless(prefabs: () => Object.DestroyImmediate(Resources.Load<StickmanArcherCharacter>("Bowman").GetComponentInChildren<StickmanStartGenerator>()));
		var bot = Bot();
		Hit(Shoot(), bot, "Body");
		World.Run(0.6f);
		Assert.False(bot.archer.alive);
		Assert.False(game.player.archer.UsingSkill);
	}

	/// <summary>The dead bots' archers are gone a second after each kill; the skill and the freeze item
	/// still find the next rival.</summary>
	[Fact]
	public void TheSkillAndTheFreezeItemKeepWorkingAfterKills()
	{
		WearCowboy();
		StartEndless();
		for (int i = 0; i < 3; i++)
		{
			var bot = Bot();
			Hit(Shoot(), bot, "Body");
			World.Run(0.3f);
			Assert.False(bot.archer.alive);
			World.Run(2.5f);
		}
		Assert.Equal(3, game.score);
		game.ItemPanel.touchedFreeze();
		World.Step();
		Assert.True(Bot().freeze);
	}

	/// <summary>A skill's ray sets off a bomb in its way and goes on; a wall stops it, and nobody is hit.</summary>
	[Fact]
	public void ABombOnTheSkillsRayGoesOffAndAWallStopsTheShot()
	{
		WearCowboy();
		StartEndless();
		var bot = Bot();
		bot.transform.position = new Vector3(600, 50);
		var bomb = Bomb(10);
		bomb.transform.SetParent(GameObject.Find("Canvas").transform);
		bomb.transform.position = new Vector3(200, 50);
		At(400, "Wall");
		Shoot();
		World.Run(0.3f);

		Assert.False(bomb.Image.gameObject.activeSelf);
		Assert.Equal("Wall", Object.FindObjectOfType<AnimateShotController>().Destination.name);
		Assert.Equal(150, bot.health.currentHealth);
	}

	/// <summary>Ironman's beam wounds the rival once while it lasts, and takes a health item in its way
	/// for the player.</summary>
	[Fact]
	public void AnIronmanBeamWoundsTheRivalOnceAndTakesAHealthItemOnTheWay()
	{
		WearArmor<IronmanSkillController>(9, 1, ironman =>
		{
			var lazer = new GameObject("Lazer", typeof(LineRenderer)).AddComponent<LazerController>();
			(lazer.LazerStart, lazer.LazerEnd, lazer.LazerLine) = (Part(lazer.gameObject, "Start"), Part(lazer.gameObject, "End"), lazer.GetComponent<LineRenderer>());
			ironman.LazerPrefab = World.Prefab("Lazer", lazer);
		});
		StartEndless();
		var bot = Bot();
		bot.transform.position = new Vector3(600, 50);
		var heart = At(300, "Heart", typeof(HealthItemController));
		game.player.beHit(100, Vector3.zero, Vector3.zero);
		World.Run(1);
		Shoot();
		World.Run(0.1f);

		Assert.NotNull(Object.FindObjectOfType<LazerController>());
		Assert.Equal(100, bot.health.currentHealth);
		Assert.Equal(150, game.player.health.currentHealth);
		Assert.True(heart == null);
		World.Run(0.3f);
		Assert.Null(Object.FindObjectOfType<LazerController>());
		Assert.Equal(100, bot.health.currentHealth);
	}

	/// <summary>Spiderman's silk webs the rival: the bot is frozen and stops shooting for 3 s.</summary>
	[Fact]
	public void ASpidermanSilkFreezesTheBotForThreeSeconds()
	{
		WearArmor<SpidermanSkillController>(8, 1, spiderman =>
		{
			var silk = new GameObject("Silk").AddComponent<SpiderSilkController>();
			silk.duration = 0.2f;
			silk.Silk = Part(silk.gameObject, "Particle", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			spiderman.SpiderSilkPrefab = World.Prefab("Silk", silk);
			spiderman.SpiderWebPrefab = World.Prefab("Web", new GameObject("Web", typeof(RectTransform)).GetComponent<RectTransform>());
		});
		StartEndless();
		var bot = Bot();
		var shooter = bot.GetComponentInParent<AutomaticStickmanController>();
		bot.transform.position = new Vector3(600, 50);
		World.Run(1);
		Shoot();
		World.Run(0.4f);

		Assert.True(bot.freeze);
		Assert.NotNull(bot.transform.Find("Web(Clone)"));
		Assert.False(shooter.IsInvoking("orderShot"));
		World.Run(3);
		Assert.False(bot.freeze);
		Assert.Null(bot.transform.Find("Web(Clone)"));
		Assert.True(shooter.IsInvoking("orderShot"));
		Assert.Equal(150, bot.health.currentHealth);
	}

	/// <summary>Santa's skill, a piece that the armor's archer holds itself, goes onto the player's
	/// archer and hits the rival at every reload; the player's skill meter, given the player by the
	/// register, fills over the reload and starts over at each use.</summary>
	[Fact]
	public void SantaHitsTheRivalAtEachReloadAndTheMeterStartsOver()
	{
		WearArmor<SantaSkillController>(1, 0.5f, santa => santa.transform.SetParent(santa.transform.parent.parent, false));
		StartEndless();
		Assert.NotNull(game.player.archer.transform.Find("Piece"));
		var bot = Bot();
		var meter = Child(game.player.health.gameObject, "Skill", typeof(StickmanSkillViewController)).GetComponent<StickmanSkillViewController>();
		meter.TopImage = Child(meter.gameObject, "Top", typeof(Image)).GetComponent<Image>();
		Child(game.player.gameObject, "SkillRegister", typeof(StickmanSkillViewRegister)).GetComponent<StickmanSkillViewRegister>().Archer = game.player;
		World.Run(0.6f);
		Assert.Equal(1f, meter.TopImage.fillAmount);
		Shoot();
		World.Run(0.05f);
		Assert.Equal(100, bot.health.currentHealth);
		Assert.True(meter.TopImage.fillAmount < 0.2f);
		World.Run(1.2f);
		Assert.False(bot.archer.alive);
		Assert.Equal(1, game.score);
	}

	/// <summary>The snowball wounds like an arrow and bursts into snow on its first hit: it flies no
	/// more and goes 5 s later. A bomb it passes bursts it too; another trigger does not.</summary>
	[Fact]
	public void TheSnowballBurstsOnItsFirstHitOrAtABomb()
	{
		WeaponPref.TrialWeapon = 2;
		StartEndless(prefabs: () =>
		{
			var ball = new GameObject("Snowball", typeof(RectTransform), typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(BoxCollider2D), typeof(Animator)).AddComponent<ArrowController>();
			ball.ignoreTags = ball.collidableTags = new string[0];
			ball.destroyDelay = 5;
			var snow = ball.gameObject.AddComponent<SnowWeaponController>();
			snow.Image = Part(ball.gameObject, "Image", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			snow.SnowExploder = Part(ball.gameObject, "Snow", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			snow.SnowExploder.gameObject.SetActive(false);
			(snow.destroyComponents, snow.Tails) = (new Component[] { ball.GetComponent<BoxCollider2D>() }, new ParticleSystem[0]);
			World.Prefab("Snowboy", Stickman("Snowboy", (RectTransform)World.Prefab("Snowball", ball).transform, Resources.Load<ShieldController>("Shield"), Resources.Load<FreezeElement>("Freeze")));
		});
		var bot = Bot();
		var ball1 = Shoot().gameObject;
		Hit(ball1.GetComponent<ArrowController>(), bot, "Body");
		World.Step(2);

		Assert.Equal(50, bot.health.currentHealth);
		Assert.Null(ball1.GetComponent<ArrowController>());
		Assert.Null(ball1.GetComponent<Collider2D>());
		Assert.Null(ball1.transform.Find("Image"));
		Assert.True(ball1.transform.Find("Snow").gameObject.activeSelf);
		Assert.Equal(("Canvas", 5), (ball1.transform.parent.name, ball1.layer));
		World.Run(5);
		Assert.True(ball1 == null);

		var ball2 = Shoot().gameObject;
		ball2.SendMessage("OnTriggerEnter2D", At(300, "Wall").GetComponent<Collider2D>());
		World.Step(2);
		Assert.NotNull(ball2.GetComponent<ArrowController>());
		ball2.SendMessage("OnTriggerEnter2D", At(300, "Boom").GetComponent<Collider2D>());
		World.Step(2);
		Assert.Null(ball2.GetComponent<ArrowController>());
	}

	/// <summary>A bomb dropped into play and shot by the player's arrow blows up once: the arrow is gone,
	/// the bot in the blast dies and scores, the shielded player lives.</summary>
	[Fact]
	public void AShotBombKillsTheBotInItsBlastButNotTheShieldedPlayer()
	{
		StartEndless(prefabs: () => World.Prefab("Boom", Bomb(100)));
		var bot = Bot();
		var spawner = Spawner(Resources.Load<Transform>("Boom"));
		World.Run(0.6f);
		var bomb = spawner.GetComponentInChildren<BoomController>();
		int explosions = 0;
		bomb.onExplode.AddListener(() => explosions++);
		game.ItemPanel.touchedShield();
		var arrow = Shoot();
		bomb.SendMessage("OnTriggerEnter2D", arrow.GetComponent<Collider2D>());
		bomb.SendMessage("OnTriggerEnter2D", arrow.GetComponent<Collider2D>());
		World.Step();

		Assert.Equal(1, explosions);
		Assert.True(arrow == null);
		Assert.False(bot.archer.alive);
		Assert.Equal(StickmanArcherCharacter.HealthChangeType.boom, bot.healthChanges.Last());
		Assert.Equal(1, game.score);
		Assert.True(game.player.archer.alive);
		World.Run(1);
		Assert.True(bomb == null);
	}

	/// <summary>The scene's spawner drops health items into play; the player's arrow passing through
	/// one takes it and heals the player in full. Nothing drops while the revive menu is up.</summary>
	[Fact]
	public void DroppedHealthItemsHealThePlayerWhoseArrowTakesThem()
	{
		StartEndless(prefabs: () => World.Prefab("Heart", new GameObject("Heart", typeof(RectTransform), typeof(BoxCollider2D), typeof(HealthItemController))));
		var spawner = Spawner(Resources.Load<Transform>("Heart"));
		World.Run(0.4f);
		Assert.Null(spawner.GetComponentInChildren<HealthItemController>());
		World.Run(0.2f);
		var heart = spawner.GetComponentInChildren<HealthItemController>();
		game.player.beHit(100, Vector3.zero, Vector3.zero);
		Shoot().SendMessage("OnTriggerEnter2D", heart.GetComponent<Collider2D>());
		World.Step();

		Assert.Equal(150, game.player.health.currentHealth);
		Assert.True(heart == null);
		game.player.beHit(150, Vector3.zero, Vector3.zero);
		World.Run(3);
		Assert.False(PlayingSceneController.playing);
		Assert.Null(spawner.GetComponentInChildren<HealthItemController>());
	}

	/// <summary>A dropped reward item goes to the item panel when the player's arrow takes it: one more
	/// shield in stock, shown on the panel, and the item bursts. A bot's arrow takes nothing.</summary>
	[Fact]
	public void AShieldItemTakenByThePlayersArrowAddsOneToTheStock()
	{
		StartEndless(prefabs: () =>
		{
			var drop = new GameObject("ShieldItem", typeof(RectTransform), typeof(BoxCollider2D)).AddComponent<GameplayShieldItemController>();
			drop.ExplodeParticle = Part(drop.gameObject, "Explode", typeof(ParticleSystem));
			drop.ExplodeParticle.gameObject.SetActive(false);
			World.Prefab("ShieldItem", drop);
		});
		foreach (var button in new[] { "Shield/shield", "Health/health", "Freeze/freeze" })
		{
			var slot = game.ItemPanel.transform.Find(button).gameObject;
			Child(Child(slot, "Number", typeof(Image)), "Text", typeof(Text));
			Child(slot, "icon", typeof(Image));
		}
		int stock = ItemPref.getShieldItem();
		var spawner = Spawner(Resources.Load<Transform>("ShieldItem"));
		World.Run(0.6f);
		var item = spawner.GetComponentInChildren<GameplayShieldItemController>();
		var burst = item.ExplodeParticle;
		BotArrow().SendMessage("OnTriggerEnter2D", item.GetComponent<Collider2D>());
		World.Step();
		Assert.Equal(stock, ItemPref.getShieldItem());
		Assert.False(item == null);

		Shoot().SendMessage("OnTriggerEnter2D", item.GetComponent<Collider2D>());
		World.Step(2);
		Assert.Equal(stock + 1, ItemPref.getShieldItem());
		Assert.Equal((stock + 1).ToString(), game.ItemPanel.transform.Find("Shield/shield/Number/Text").GetComponent<Text>().text);
		Assert.True(item == null);
		Assert.True(burst.gameObject.activeSelf);
		Assert.Null(burst.parent);
	}

	/// <summary>A bot that dies for a coin shows it where it fell: it pays at once, counts toward the
	/// run's coins, flies to the coin counter and is gone.</summary>
	[Fact]
	public void ABotThatDiesForACoinPaysItAndTheCoinFliesToTheCounter()
	{
		StartEndless(prefabs: () =>
		{
			var prefab = new GameObject("CoinTake", typeof(RectTransform)).AddComponent<CoinTakeController>();
			Child(prefab.gameObject, "number", typeof(Text));
			World.Prefab("CoinTake", prefab);
		});
		World.Build(() =>
		{
			var view = Child(GameObject.Find("Canvas"), "CoinView", typeof(CoinViewController));
			Child(view, "Icon", typeof(Image)).transform.position = new Vector3(-400, 300);
			Child(view, "Text", typeof(Text));
		});
		var bot = Bot();
		bot.dieforCoin = true; // as the bot's StickmanUpdater hands it on
		Hit(Shoot(), bot, "Body");
		World.Run(0.3f);
		Hit(Shoot(), bot, "Body");
		World.Step();

		var coin = Object.FindObjectOfType<CoinTakeController>();
		Assert.Equal((GameObject.Find("Canvas").transform, bot.transform.position), (coin.transform.parent, coin.transform.position));
		Assert.Equal("10", coin.transform.Find("number").GetComponent<Text>().text);
		Assert.Equal((310L, 10), (GamePref.getCoin(), game.collectedCoin));
		World.Run(1.3f);
		Assert.True(Vector3.Distance(coin.transform.position, new Vector3(-400, 300)) < 100);
		World.Run(0.2f);
		Assert.True(coin == null);
		Assert.Equal("310", GameObject.Find("CoinView/Text").GetComponent<Text>().text);
	}
}
