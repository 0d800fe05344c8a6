using System.Linq;
using UnityEngine;
using Xunit;

public class MenuSceneTests {

	[Fact]
	public void NewGameOpensCarSelectionWithCarZeroOwnedAndLevelOneOpened () {
		Play.NewGame ();
		Scenes.Open ("CanvasScene");
		CarSelect carSelect = Play.Live<CarSelect> ();
		Assert.Equal (new[] { 3, 3, 1 }, new[] { PlayerPrefs.GetInt ("Car0"), PlayerPrefs.GetInt ("FirstRun"), PlayerPrefs.GetInt ("CarLevelNum") });
		Assert.True (Play.Shown ("Car0") && Play.Shown ("carRotCamera"));
		Assert.False (Play.Shown ("Lock") || Play.Shown ("Buy"));
		Assert.Equal (0.35f, carSelect.topSpeed.fillAmount);
		Assert.Equal ("0", carSelect.CarValue.text);
		Assert.Equal ("0", carSelect.TotalScore.text);
	}

	[Fact]
	public void LevelSelectionAfterTheLastLevelWasWonShowsEveryLevelOpened () {
		Play.NewGame ();
		PlayerPrefs.SetInt ("FirstRun", 3);
		PlayerPrefs.SetInt ("Car0", 3);
		PlayerPrefs.SetInt ("CarLevelNum", 11);
		PlayerPrefs.SetInt ("NightMode", 3);
		PlayerPrefs.SetInt ("Coins", 250);
		Scenes.Open ("CanvasScene");
		Play.Live<CarSelect> ().SelectCar ();
		LevelSelect levelSelect = Play.Live<LevelSelect> ();
		Assert.True (levelSelect.nightMode.isOn);
		Assert.DoesNotContain (levelSelect.Locks, lockIcon => lockIcon.activeSelf);
		Assert.Equal ("250", levelSelect.scoreText.text);
	}
}
