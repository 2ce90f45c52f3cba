using UnityEngine;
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
