using UnityEngine;
using Xunit;

/// <summary>The stickman character (issue 4) in endless play: arrow hits, a headshot, one death, the
/// shield and the freeze.</summary>
public class CharacterTests : EndlessWorld
{
	[Fact]
	public void ArrowHitsTakeHealthAndTheKillingHeadshotDiesOnce()
	{
		StartEndless();
		var bot = Bot();
		int died = 0;
		bot.onDie.AddListener(() => died++);
		Hit(Shoot(), bot, "Body");
		World.Step();

		Assert.Equal(50, bot.health.currentHealth);
		Assert.True(bot.archer.alive);
		Assert.False(bot.lastHitHeadshot);
		World.Run(0.3f);
		Hit(Shoot(), bot, "Head");
		World.Step();

		Assert.Equal(new[] { StickmanArcherCharacter.HealthChangeType.beHit, StickmanArcherCharacter.HealthChangeType.headshot }, bot.healthChanges);
		Assert.True(bot.lastHitHeadshot);
		Assert.False(bot.archer.alive);
		Assert.Equal(1, died);
		Assert.False(bot.health.gameObject.activeSelf);
		// The ragdoll leaves the character for the canvas.
		Assert.Equal("Canvas", bot.archer.transform.parent.name);

		bot.beHit(100, bot.transform.position, Vector3.zero);
		bot.die(null, Vector2.zero);
		Assert.Equal(1, died);
		Assert.Equal(2, bot.healthChanges.Count);
	}

	/// <summary>Bots' arrows pass a shielded player by; once the shield is gone they wound, and the
	/// low-health heartbeat the scene asks for starts.</summary>
	[Fact]
	public void AShieldStopsArrowsUntilItEnds()
	{
		StartEndless();
		var player = game.player;
		game.ItemPanel.touchedShield();
		Hit(BotArrow(), player, "Body");
		Assert.Equal(150, player.health.currentHealth);

		World.Run(5);
		Assert.Null(player.GetComponentInChildren<ShieldController>());
		Hit(BotArrow(), player, "Body");
		Assert.Equal(50, player.health.currentHealth);
		Assert.NotNull(player.health.GetComponent<AudioSource>().clip);
	}

	/// <summary>A frozen bot stops shooting and cannot be frozen again; it thaws and shoots on after
	/// 3 s.</summary>
	[Fact]
	public void AFrozenBotStopsShootingUntilItThaws()
	{
		StartEndless();
		var bot = Bot();
		var shooter = bot.GetComponentInParent<AutomaticStickmanController>();
		game.ItemPanel.touchedFreeze();
		World.Step();
		game.ItemPanel.touchedFreeze();

		Assert.Equal(4, ItemPref.getFreezeItem());
		Assert.False(shooter.IsInvoking("orderShot"));
		World.Run(3.1f);
		Assert.False(bot.freeze);
		Assert.True(shooter.IsInvoking("orderShot"));
	}
}
