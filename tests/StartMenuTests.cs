using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Scenes = UnityEngine.SceneManagement.SceneManager;

public class StartMenuTests : TestWorld
{
	void BuildStartMenu()
	{
		var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
		Child(canvas, "StartSceneController", typeof(StartSceneController));
		Child(Child(canvas, "SinglePlayer"), "Score", typeof(Text));
		Child(Child(canvas, "CoinManager"), "Text", typeof(Text)).transform.parent.gameObject.AddComponent<CoinViewController>();
	}

	[Fact]
	public void StartMenuShowsTheSavedBestScoreAndPlayLoadsTheGame()
	{
		RegisterBackgroundMusic();
		GamePref.updateScore(42);
		World.Scene("StartScene", BuildStartMenu);
		Scenes.LoadScene("StartScene");
		World.Step(2);

		Assert.Equal("Best Score: 42", GameObject.Find("SinglePlayer/Score").GetComponent<Text>().text);
		Object.FindObjectOfType<StartSceneController>().playButton();
		World.Step();
		Assert.Equal("PlayingScene", Scenes.GetActiveScene().name);
	}
}
