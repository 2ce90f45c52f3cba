/*
 * Tests of the start menu and the scenes it leads to, run in a World that builds registered scenes
 * by name and advances frames on request. LoadStartMenu registers the background music prefab and
 * a minimal StartScene builder, loads the scene, steps two frames and returns the scene's
 * controller. The tests then call its button methods and check the active scene, saved preferences
 * and UI texts. Static flags and Time.timeScale are set before a load because the assertions read
 * their effect only after the next scene starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Scenes = UnityEngine.SceneManagement.SceneManager;

public class StartMenuTests : TestWorld
{
	/// <summary>
	/// Builds only what the start scene's controller is shown to read: the best-score text under
	/// SinglePlayer and a coin view whose Text child the gift test compares with the saved coins.
	/// </summary>
	void BuildStartMenu()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		Child(canvas, "StartSceneController", typeof(StartSceneController));
		Child(Child(canvas, "SinglePlayer"), "Score", typeof(Text));
		Child(Child(canvas, "CoinManager"), "Text", typeof(Text)).transform.parent.gameObject.AddComponent<CoinViewController>();
	}

	StartSceneController LoadStartMenu()
	{
		RegisterBackgroundMusic();
		World.Scene("StartScene", BuildStartMenu);
		Scenes.LoadScene("StartScene");
		// The test calls playButton before its first step and reads the best-score text and the
		// shop right after this call, so the menu's start-up work must be done within these two
		// frames.
		World.Step(2);
		return Object.FindObjectOfType<StartSceneController>();
	}

	/// <summary>The "ShopCoins" prefab as far as ShopCoinController.Start and show reach: the panels
	/// it switches (tabs left empty) and the collected-coin effect it hides.</summary>
	static void RegisterShop()
	{
		var shop = new GameObject("ShopCoins", typeof(RectTransform)).AddComponent<ShopCoinController>();
		shop.collectedCoinSimulate = Child(shop.gameObject, "Collected", typeof(CollectedCoinController)).GetComponent<CollectedCoinController>();
		shop.Panels = new Transform[4];
		for (int i = 0; i < 4; i++) shop.Panels[i] = Child(shop.gameObject, "Panel" + i).transform;
		shop.Tabs = new Button[4];
		World.Prefab("ShopCoins", shop);
	}

	[Fact]
	public void StartMenuShowsTheSavedBestScoreAndPlayLoadsTheGame()
	{
		// On empty preferences a score of 42 becomes the best score. The score text is checked
		// before stepping, but the switch to PlayingScene shows only after World.Step.
		GamePref.updateScore(42);
		LoadStartMenu().playButton();
		Assert.Equal("Best Score: 42", GameObject.Find("SinglePlayer/Score").GetComponent<Text>().text);
		World.Step();
		Assert.Equal("PlayingScene", Scenes.GetActiveScene().name);
	}

	[Fact]
	public void SplashStartsTheMusicWithTheSavedSoundSettingAndStartGameOpensTheMenuKeepingIt()
	{
		RegisterBackgroundMusic();
		// Sound is turned off before the splash loads, so the AudioListener volume of 0 checked
		// below must come from the saved setting.
		SoundButtonController.enableSound(false);
		World.Scene("HelloScreen", () => new GameObject("HelloScreen").AddComponent<HelloScreenController>());
		World.Scene("StartScene", BuildStartMenu);
		Scenes.LoadScene("HelloScreen");
		World.Step();
		var music = Assert.Single(Object.FindObjectsOfType<BackgroundAudioController>());
		Assert.Equal(0f, AudioListener.volume);

		Object.FindObjectOfType<HelloScreenController>().StartGame();
		World.Step(2);
		Assert.Equal("StartScene", Scenes.GetActiveScene().name);
		// Assert.Same on the single instance shows the music object outlives the move to
		// StartScene and is not created a second time.
		Assert.Same(music, Assert.Single(Object.FindObjectsOfType<BackgroundAudioController>()));
	}

	[Fact]
	public void EscapeQuits()
	{
		LoadStartMenu();
		Assert.False(Application.quitRequested);
		Input.PressKey(KeyCode.Escape);
		World.Step();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void EachGiftAddsTenToThirtyCoinsShowsThemAndRecordsTheDay()
	{
		var menu = LoadStartMenu();
		// Twenty gifts in a row, each adding 10 to 30 coins. The recorded day is year, month and
		// day joined by dashes with no zero padding.
		for (int i = 0; i < 20; i++)
		{
			long before = GamePref.getCoin();
			menu.getCoin();
			Assert.InRange(GamePref.getCoin() - before, 10, 30);
		}
		Assert.Equal(GamePref.getCoin().ToString(), GameObject.Find("CoinManager").GetComponentInChildren<Text>().text);
		var today = DateTime.Now;
		Assert.Equal(today.Year + "-" + today.Month + "-" + today.Day, GiftPrefs.getDay());
	}

	[Fact]
	public void TheShopOpensOnceUnderTheCanvasOnTheTabTheFlagAsksFor()
	{
		RegisterShop();
		// The first load opens the shop on panel 3, and the second, after showShopWeapon is set,
		// opens it on panel 0. The third load has neither flag set and opens no shop, so each flag
		// takes effect on one load only.
		StartSceneController.showShopArmor = true;
		LoadStartMenu();
		var shop = Object.FindObjectOfType<ShopCoinController>();
		Assert.Equal(3, Array.FindIndex(shop.Panels, p => p.gameObject.activeSelf));
		Assert.Same(Object.FindObjectOfType<Canvas>().transform, shop.transform.parent);

		StartSceneController.showShopWeapon = true;
		Scenes.LoadScene("StartScene");
		World.Step(2);
		shop = Object.FindObjectOfType<ShopCoinController>();
		Assert.Equal(0, Array.FindIndex(shop.Panels, p => p.gameObject.activeSelf));

		Scenes.LoadScene("StartScene");
		World.Step(2);
		Assert.Null(Object.FindObjectOfType<ShopCoinController>());
	}

	[Fact]
	public void ASceneLoadEndsAPause_ResetReloadsTheSceneKeepingThePause()
	{
		World.Scene("TwoPlayer", () => new GameObject("TwoPlayer"));
		// A paused game (timeScale 0) runs at 1 once twoPlayerButton's load is done. After
		// resetCurrentScene the scene object is replaced, but the 0.5 set just before is kept.
		Time.timeScale = 0f;
		LoadStartMenu().twoPlayerButton();
		World.Step();
		Assert.Equal(("TwoPlayer", 1f), (Scenes.GetActiveScene().name, Time.timeScale));

		var before = GameObject.Find("TwoPlayer");
		Time.timeScale = 0.5f;
		GameSceneManager.resetCurrentScene();
		World.Step();
		Assert.Equal(("TwoPlayer", 0.5f), (Scenes.GetActiveScene().name, Time.timeScale));
		Assert.True(before == null);
		Assert.NotNull(GameObject.Find("TwoPlayer"));
	}
}
