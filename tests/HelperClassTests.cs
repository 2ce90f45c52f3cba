using UnityEngine;
using Xunit;

/// <summary>The game's own helper classes, driven through the code that uses them.</summary>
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
}
