using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelSceneTests {

	[Fact]
	public void LevelLoaderOpensTheStageThatTheSavedLevelMapsTo () {
		Engine.Reset ();
		GameObject[] stages = null;
		Engine.Register ("Stages", () => {
			stages = new[] { new GameObject ("Stage1"), new GameObject ("Stage2"), new GameObject ("Stage3") };
			Array.ForEach (stages, stage => stage.SetActive (false));
			new GameObject ("LevelLoader").AddComponent<LevelLoader> ().Levels = stages;
		});
		PlayerPrefs.SetInt ("CarLevelID", 7);
		SceneManager.LoadScene ("Stages");
		Engine.Frame (0.05f);
		Assert.Equal (new[] { false, true, false }, Array.ConvertAll (stages, stage => stage.activeSelf));
	}
}
