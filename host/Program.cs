// The start: does only the engine's part of starting the game. It registers the objects that the
// scenes and prefabs would hold, loads the splash, taps its StartGame, shows what the start menu
// shows, takes the gift coins (so a second run shows the saved total), taps Play and prints the
// scene that loads. The game's own code does the rest.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Scenes = UnityEngine.SceneManagement.SceneManager;

static class Program
{
	static void Main()
	{
		World.Prefab("Background Music", BackgroundMusic());
		World.Scene("HelloScreen", () => new GameObject("HelloScreen").AddComponent<HelloScreenController>());
		World.Scene("StartScene", StartMenu);
		World.Scene("PlayingScene", () => { });

		Scenes.LoadScene("HelloScreen");
		World.Step();
		Console.WriteLine("Scene: " + Scenes.GetActiveScene().name);
		Object.FindObjectOfType<HelloScreenController>().StartGame();
		World.Run(1f);
		Console.WriteLine("Scene: " + Scenes.GetActiveScene().name);
		Console.WriteLine(GameObject.Find("SinglePlayer/Score").GetComponent<Text>().text);
		Console.WriteLine("Coins: " + GameObject.Find("CoinManager").GetComponentInChildren<Text>().text);
		Console.WriteLine("Diamonds: " + Object.FindObjectOfType<DiamondController>().GetComponentInChildren<Text>().text);
		Object.FindObjectOfType<StartSceneController>().getCoin();
		Console.WriteLine("Coins after the gift: " + GameObject.Find("CoinManager").GetComponentInChildren<Text>().text);
		Object.FindObjectOfType<StartSceneController>().playButton();
		World.Step();
		Console.WriteLine("Scene: " + Scenes.GetActiveScene().name);
	}

	static BackgroundAudioController BackgroundMusic()
	{
		var music = new GameObject("Background Music").AddComponent<BackgroundAudioController>();
		music.AudioSource = music.gameObject.AddComponent<AudioSource>();
		music.SilentAudioSource = music.gameObject.AddComponent<AudioSource>();
		music.LoudAudioClip = new[] { Resources.Load<AudioClip>("music") };
		music.SilentAudioClip = new[] { Resources.Load<AudioClip>("music") };
		music.VolumeUpDuration = music.VolumeDownDuration = 0.3f;
		return music;
	}

	static void StartMenu()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		Child(canvas, "StartSceneController").AddComponent<StartSceneController>();
		Child(Child(canvas, "SinglePlayer"), "Score").AddComponent<Text>();
		Child(Child(canvas, "CoinManager"), "Text").AddComponent<Text>();
		GameObject.Find("CoinManager").AddComponent<CoinViewController>();
		Child(Child(canvas, "Diamond"), "Text").AddComponent<Text>();
		GameObject.Find("Diamond").AddComponent<DiamondController>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
