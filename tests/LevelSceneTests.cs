using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelSceneTests {

	static GameStateManager OpenLevel (int carLevelID) {
		Play.NewGame ();
		PlayerPrefs.SetInt ("CarLevelID", carLevelID);
		Scenes.Open ("MainLevel");
		return GameStateManager.instance;
	}

	[Fact]
	public void LevelLoaderOpensTheStageThatTheSavedLevelMapsTo () {
		OpenLevel (7);
		GameObject[] stages = Play.Live<LevelLoader> ().Levels;
		Assert.Equal (new[] { false, true, false }, Array.ConvertAll (stages, stage => stage.activeSelf));
	}

	[Fact]
	public void CutSceneThatCantBeSkippedShowsTheButtonsWhenItEndsThenOkStartsTheLevel () {
		GameStateManager game = OpenLevel (8);
		Scenes.Wait (4);
		Assert.Equal ("Escape the city in a minute.", game.objectiveTextTyper.GetComponent<Text> ().text);
		Assert.False (game.objectiveButtonSBG.activeSelf);
		LevelManager.instance.CutSceneCompleted ();
		Assert.True (game.objectiveButtonSBG.activeSelf);
		game.OkButton ();
		Assert.True (Play.Shown ("Player") && game.m_inputPanal.activeSelf && game.timeBar.activeSelf && game.miniMap.activeSelf);
		Assert.False (game.gameObjectiveScreen.activeSelf);
		Scenes.Wait (5.1f);
		Assert.Equal ("100", game.HPtext.text);
		Assert.Equal ("30 / 30", game.AmmoText.text);
	}

	[Fact]
	public void DoubleRewardLeavesTheLevelTotalAtTwiceTheCash () {
		GameStateManager game = OpenLevel (0);
		game.LevelCompleted ();
		Advertisement.fill = true;
		game.DoubleRewardVideo ();
		Assert.Equal (1000, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal ("Cash earned : 1000", game.currentEarnedCash.text);
	}
}
