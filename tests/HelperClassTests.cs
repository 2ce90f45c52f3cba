using UnityEngine;
using Xunit;

/// <summary>The game's own helper classes: saved money, joints, rect flips, teleported groups.</summary>
public class HelperClassTests : TestWorld
{
	[Fact]
	public void GamePrefSavesCoinsAndDiamondsEncodedNeverBelowZero()
	{
		Assert.Equal((300L, 0), (GamePref.getCoin(), GamePref.getDiamond()));
		GamePref.addCoin(50);
		GamePref.addDiamond(7);
		Assert.Equal((350L, 7), (GamePref.getCoin(), GamePref.getDiamond()));
		Assert.DoesNotContain("350", PlayerPrefs.GetString(GamePref.coinKey));
		Assert.NotEqual("7", PlayerPrefs.GetString(GamePref.diamondKey));

		GamePref.addCoin(-351);
		GamePref.addDiamond(-8);
		Assert.Equal((0L, 0), (GamePref.getCoin(), GamePref.getDiamond()));
	}

	/// <summary>A joint added from a template hinge pivots where the template's connected anchor is.</summary>
	[Fact]
	public void AnAddedJointPivotsAtTheTemplatesConnectedAnchor()
	{
		var template = new GameObject("Template");
		var hinge = Child(template, "Lower", typeof(Rigidbody2D), typeof(HingeJoint2D)).GetComponent<HingeJoint2D>();
		hinge.connectedBody = Child(template, "Upper", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
		hinge.connectedAnchor = new Vector2(10, 0);
		var figure = new GameObject("Figure");
		Child(figure, "Lower").transform.localPosition = new Vector3(30, 0);
		Child(figure, "Upper");
		var joint = (HingeJoint2D)FuncHingeJoints.addJointsContent(template.transform, figure.transform, 3).joints[0];
		Assert.Equal((10f, -20f), (joint.connectedAnchor.x, joint.anchor.x));
	}

	/// <summary>Flipping a rect anchored on the left mirrors it onto the right of its parent.</summary>
	[Fact]
	public void AFlippedRectIsMirroredInItsParent()
	{
		var parent = new GameObject("Panel", typeof(RectTransform));
		var rect = (RectTransform)Child(parent, "Button").transform;
		(rect.anchorMin, rect.anchorMax, rect.pivot, rect.anchoredPosition) = (new Vector2(0, 0), new Vector2(0.2f, 1), new Vector2(0, 0.5f), new Vector2(10, 0));
		var flip = parent.AddComponent<RectTransformPositionFlip>();
		flip.rectTransforms = new[] { rect };
		flip.flipAllRectTransforms();
		Assert.Equal((0.8f, 1f, 1f, -10f), (rect.anchorMin.x, rect.anchorMax.x, rect.pivot.x, rect.anchoredPosition.x));
	}

	/// <summary>A group on its way to another station keeps the joints between its own bodies and
	/// breaks those to a body outside or to the world.</summary>
	[Fact]
	public void ATeleportedGroupBreaksOnlyItsJointsToTheOutside()
	{
		var stations = new GameObject("Teleport", typeof(TeleportController));
		var group = new GameObject("Group", typeof(Rigidbody2D));
		var inner = Child(group, "Inner", typeof(HingeJoint2D)).GetComponent<HingeJoint2D>();
		inner.connectedBody = group.GetComponent<Rigidbody2D>();
		var toWorld = Child(group, "ToWorld", typeof(HingeJoint2D)).GetComponent<HingeJoint2D>();
		var toWall = Child(group, "ToWall", typeof(HingeJoint2D)).GetComponent<HingeJoint2D>();
		toWall.connectedBody = new GameObject("Wall", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
		var container = group.AddComponent<TeleportContainer>();
		container.from = Child(stations, "From", typeof(TeleStation)).GetComponent<TeleStation>();
		container.to = Child(stations, "To", typeof(TeleStation)).GetComponent<TeleStation>();
		container.from.transform.position = new Vector3(1, 0);
		container.to.transform.position = new Vector3(5, 0);
		container.fromSpeed = 10;
		group.transform.rotation = Quaternion.Euler(0, 0, 180);
		World.Step(2);
		Assert.True(inner != null && toWorld == null && toWall == null);

		// Turned around, the group still heads for the from station, then jumps to the to station.
		World.Run(1);
		Assert.Equal(new Vector3(5, 0), group.transform.position);
	}

	/// <summary>A part hit by a heavier body bleeds at a speed that a hit from a body as light as
	/// itself leaves without blood.</summary>
	[Fact]
	public void AStickmanPartBleedsSoonerWhenAHeavierBodyHitsIt()
	{
		var blood = new GameObject("Blood2", typeof(RectTransform), typeof(BloodController));
		Child(blood, "BloodParticleSystem", typeof(ParticleSystem));
		World.Prefab("Blood2", blood);
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		var part = Child(canvas, "Arm", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(StickmanCollisionController)).GetComponent<BoxCollider2D>();
		var rock = new GameObject("Rock", typeof(Rigidbody2D), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
		rock.attachedRigidbody.mass = 4;
		var pebble = new GameObject("Pebble", typeof(Rigidbody2D), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();

		foreach (var body in new[] { pebble, rock })
			part.SendMessage("OnCollisionEnter2D", new Collision2D(body, new Vector2(150, 0), new ContactPoint2D(Vector2.zero, new Vector2(-1, 0), body, part)));
		Assert.Single(canvas.GetComponentsInChildren<BloodController>());
	}
}
