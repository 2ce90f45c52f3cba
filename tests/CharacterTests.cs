using UnityEngine;
using Xunit;

/// <summary>The stickman character in endless play: the shield, its layers, its breaking part.</summary>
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

	/// <summary>A character that waits inactive under its stickman, as a scene holds one, takes its
	/// side's layers when the stickman wakes.</summary>
	[Fact]
	public void AnInactiveCharacterTakesItsSidesLayers()
	{
		StartEndless();
		StickmanArcherCharacter character = null;
		World.Build(() =>
		{
			var updater = new GameObject("Stickman", typeof(RectTransform)).AddComponent<StickmanUpdater>();
			updater.stickmanName = "Bowman";
			character = Object.Instantiate(Resources.Load<StickmanArcherCharacter>("Bowman"), updater.transform, false);
			character.gameObject.SetActive(false);
		});
		Assert.True(character.gameObject.activeSelf);
		Assert.All(character.GetComponentsInChildren<Transform>(), t => Assert.Equal(8, t.gameObject.layer));
	}

	/// <summary>The player's death breaks off the stickman's part into its loose piece, and the break
	/// is reported.</summary>
	[Fact]
	public void ThePlayersDeathBreaksOffAPieceAndReportsIt()
	{
		StartEndless();
		var piece = World.Prefab("Piece", new GameObject("Piece", typeof(RectTransform), typeof(Rigidbody2D)));
		var breakout = Child(game.player.transform.parent.gameObject, "Helmet", typeof(ObjectBreakout)).GetComponent<ObjectBreakout>();
		breakout.enabled = false;
		(breakout.updatePrefab, breakout.destroytime) = ((RectTransform)piece.transform, 1);
		int breaks = 0;
		breakout.onBreakOut.AddListener(() => breaks++);
		Hit(BotArrow(), game.player, "Body");
		Hit(BotArrow(), game.player, "Body");
		World.Step();
		Assert.Equal(1, breaks);
		Assert.NotNull(GameObject.Find("Canvas/Piece(Clone)"));
	}

}
