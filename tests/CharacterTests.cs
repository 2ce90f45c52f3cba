using UnityEngine;
using Xunit;

/// <summary>The stickman character in endless play: the shield.</summary>
public class CharacterTests : EndlessWorld
{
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

}
