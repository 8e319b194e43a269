using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty saved state and reads what the game prints.
public abstract class GameTest {
	protected readonly StringWriter output = new StringWriter();

	protected GameTest() {
		File.Delete(PlayerPrefs.path);
		Time.timeScale = 1;
		PauseMenuScript.isGamePaused = false;
		Console.SetOut(output);
	}

	protected static string Scene => Application.levels[Application.loadedLevel];

	protected static bool Shown(string name) => GameObject.Find(name) != null;

	protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
}

// One test for each job of shared/JOBS.md, run through the player's own scene for it.
public class JobTests : GameTest {
	[Fact]
	public void SplashShowsTheAdThenLoadsMainMenuAfterThreeAndAHalfSeconds() {
		Player.Open("Splash");
		Assert.Contains("ad: splash", output.ToString());
		Player.Do("wait 3.4");
		Assert.Equal("Splash", Scene);
		Player.Do("wait 0.2");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void PlayingALevelShowsTheControlsAndRunsTheClock() {
		Player.Open("Level1");
		Assert.True(Shown("ForkLifterEnviroment(Clone)"));
		Assert.False(Shown("LeftArrow"));
		Player.Do("wait 1");
		Assert.Equal("", TextOf("Time"));
		Player.Do("ShowGameButtons");
		Assert.True(Shown("LeftArrow") && Shown("RightArrow"));
		Assert.False(Shown("SteeringWheel"));
		Player.Do("wait 0.5");
		Assert.Equal("1 : 04", TextOf("Time"));
	}

	[Fact]
	public void RunningOutOfTimeFailsTheLevelOnce() {
		Player.Open("Level1");
		Player.Do("ShowGameButtons");
		Player.Do("wait 64");
		Assert.False(Shown("GameFailDialog"));
		Player.Do("wait 2");
		Assert.True(Shown("GameFailDialog"));
		Assert.False(Shown("LeftArrow"));
		Assert.Equal(0.01f, Time.timeScale);
		Assert.Equal("ad: interstitial\nsound: LevelFailSound\nGameOver\n", output.ToString());
	}
}
