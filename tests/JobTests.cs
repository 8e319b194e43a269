using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of shared/JOBS.md run through the player's own scene, from an empty saved state.
public class JobTests {
	readonly StringWriter output = new StringWriter();

	public JobTests() {
		File.Delete(PlayerPrefs.path);
		Console.SetOut(output);
	}

	static string Scene => Application.levels[Application.loadedLevel];

	[Fact]
	public void SplashShowsTheAdThenLoadsMainMenuAfterThreeAndAHalfSeconds() {
		Player.Open("Splash");
		Assert.Contains("ad: splash", output.ToString());
		Player.Do("wait 3.4");
		Assert.Equal("Splash", Scene);
		Player.Do("wait 0.2");
		Assert.Equal("MainMenu", Scene);
	}
}
