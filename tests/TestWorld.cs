using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset world and empty PlayerPrefs; helpers build scene objects.</summary>
public abstract class TestWorld
{
	protected TestWorld() { World.Reset(); }

	protected static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	/// <summary>A stickman prefab: the character on the root, the archer with its clips, body parts
	/// that take hits, a bow that fires the arrow prefab, and a health bar.</summary>
	protected static StickmanArcherCharacter Stickman(string name, RectTransform arrow, ShieldController shield, FreezeElement freeze)
	{
		var root = new GameObject(name, typeof(RectTransform), typeof(AudioSource));
		var character = root.AddComponent<StickmanArcherCharacter>();
		character.shieldPrefab = shield;
		character.freezePrefab = freeze;
		var archer = Child(root, "Archer", typeof(StickmanStartGenerator), typeof(Animation));
		foreach (var clip in new[] { "Idle", "Bowing", "Pulling", "Shot", "beHit" })
			archer.GetComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, clip);
		var controller = archer.AddComponent<StickmanArcherController>();
		controller.arrowLoadingTime = 0.2f;
		controller.destroyDelay = -1;
		foreach (var part in new[] { "Body", "Head" })
			Child(archer, part, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CharacterDamageReceiver));
		Child(Child(archer, "Bow", typeof(WeaponIdentifier)), "ArrowPoint", typeof(WeaponGenerator)).GetComponent<WeaponGenerator>().arrowPrefab = arrow;
		Child(Child(root, "Health", typeof(HealthController)), "Top", typeof(Image));
		root.GetComponentInChildren<HealthController>().maximumHealth = 150;
		foreach (var t in root.GetComponentsInChildren<Transform>(true))
			t.gameObject.layer = 5;
		return character;
	}

	/// <summary>The "Arrow" prefab that the stickmen's bows fire.</summary>
	protected static ArrowController RegisterArrow()
	{
		var arrow = new GameObject("Arrow", typeof(RectTransform), typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(BoxCollider2D)).AddComponent<ArrowController>();
		arrow.ignoreTags = arrow.collidableTags = new string[0];
		arrow.destroyDelay = 5;
		return World.Prefab("Arrow", arrow);
	}

	/// <summary>The "Background Music" prefab that BackgroundAudioController.Init instantiates.</summary>
	protected static void RegisterBackgroundMusic()
	{
		var music = new GameObject("Background Music").AddComponent<BackgroundAudioController>();
		music.AudioSource = music.gameObject.AddComponent<AudioSource>();
		music.SilentAudioSource = music.gameObject.AddComponent<AudioSource>();
		music.DefaultAudioSource = music.gameObject.AddComponent<AudioSource>();
		music.LoudAudioClip = new[] { Resources.Load<AudioClip>("music") };
		music.SilentAudioClip = new[] { Resources.Load<AudioClip>("music") };
		World.Prefab("Background Music", music);
	}
}
