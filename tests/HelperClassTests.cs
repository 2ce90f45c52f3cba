using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's own helper classes, driven through the code that uses them.</summary>
public class HelperClassTests : TestWorld
{
	[Fact]
	public void GamePrefSavesCoinsAndDiamondsEncodedNeverBelowZero_AndKeepsTheBestScore()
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

		GamePref.updateScore(42);
		GamePref.updateScore(10);
		Assert.Equal(42, GamePref.getScore());
	}

	[Fact]
	public void APopupOpensUnderTheTopCanvas()
	{
		World.Prefab("Gift Code", new GameObject("Gift Code", typeof(RectTransform)).AddComponent<GiftCodePopupController>());
		new GameObject("Top", typeof(Canvas)).GetComponent<Canvas>().sortingOrder = 5;
		new GameObject("Bottom", typeof(Canvas));
		new GameObject("Gift").AddComponent<GiftCodeButtonController>().ButtonClicked();
		Assert.Equal("Top", Object.FindObjectOfType<GiftCodePopupController>().transform.parent.name);
	}

	[Fact]
	public void InATestBuildKeyAHidesAndShowsEveryCanvas_OtherBuildsIgnoreIt()
	{
		var canvas = new GameObject("Canvas", typeof(Canvas), typeof(UIHideController)).GetComponent<Canvas>();
		new GameObject("Test Version").AddComponent<TestVersionManager>();
		World.Step();
		Input.PressKey(KeyCode.A);
		World.Step();
		Assert.True(canvas.enabled);

		GamePref.isTest = true;
		try
		{
			new GameObject("Test Version").AddComponent<TestVersionManager>();
			Input.PressKey(KeyCode.A);
			World.Step();
			Assert.False(canvas.enabled);
			var later = new GameObject("Later", typeof(Canvas), typeof(UIHideController)).GetComponent<Canvas>();
			World.Step();
			Assert.False(later.enabled);

			Input.PressKey(KeyCode.A);
			World.Step();
			Assert.True(canvas.enabled && later.enabled);
		}
		finally { GamePref.isTest = false; }
	}

	[Fact]
	public void ABloodCountRemovesItselfAfterTwoSecondsOfGameTime()
	{
		var blood = new GameObject("Blood Count", typeof(RectTransform)).AddComponent<BloodCountController>();
		blood.text = Child(blood.gameObject, "Text", typeof(Text)).GetComponent<Text>();
		blood.SetText(25);
		Assert.Equal("-25", blood.text.text);
		World.Run(1.9f);
		Time.timeScale = 0f;
		World.Run(1f);
		Assert.False(blood == null);
		Time.timeScale = 1f;
		World.Run(0.2f);
		Assert.True(blood == null);
	}
}
