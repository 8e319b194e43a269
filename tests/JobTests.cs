/*
 * Drives the game scripts through the player and checks four outcomes: the loaded scene, the saved
 * integers, which objects are active, and the exact printed lines. The GameTest constructor resets
 * the static time scale and pause flag, removes the saved-prefs file and redirects console output
 * into a buffer. Run opens a scene and feeds it command lines as they would be typed. A second Run
 * relaunches a scene but keeps the saved values. Parallel runs are turned off because scene, time,
 * input and prefs are static and shared across tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty saved state and reads what the game prints.
public abstract class GameTest {
	/// <summary>
	/// This buffer collects everything printed during one test, across every Run in it.
	/// </summary>
	protected readonly StringWriter output = new StringWriter();

	protected GameTest() {
		// Saved values live in a file that outlasts a process, so each test has to drop it.
		// Deleting a file that isn't there raises no error.
		File.Delete(PlayerPrefs.path);
		Time.timeScale = 1;
		PauseMenuScript.isGamePaused = false;
		Console.SetOut(output);
	}

	/// <summary>
	/// Open clears the scene objects but not the prefs file, so each Run acts like a fresh launch
	/// on the same saved state.
	/// </summary>
	protected static void Run(string scene, params string[] lines) {
		Player.Open(scene);
		foreach (string line in lines)
			Player.Do(line);
	}

	protected static string Scene => Application.levels[Application.loadedLevel];

	/// <summary>
	/// A key that was never saved reads as 0.
	/// </summary>
	protected static int Saved(string key) => PlayerPrefs.GetInt(key);

	/// <summary>
	/// Find only returns active objects, so this is false both for hidden objects and for ones that
	/// were never laid out.
	/// </summary>
	protected static bool Shown(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// This throws if the object is hidden or has no Text.
	/// </summary>
	protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
}

// One test for each job of shared/JOBS.md, run through the player's own scene for it.
public class JobTests : GameTest {
	[Fact]
	public void SplashShowsTheAdThenLoadsMainMenuAfterThreeAndAHalfSeconds() {
		// 3.4 seconds is 170 frames, just short of the expected 3.5. The next 0.2 seconds (10
		// frames) passes that point.
		Run("Splash", "wait 3.4");
		Assert.Equal("Splash", Scene);
		Player.Do("wait 0.2");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal("ad: splash\n", output.ToString());
	}

	[Fact]
	public void MainMenuCountsLaunchesAndOffersRatingOnTheThird() {
		// The menu is expected to set timeScale back to 1 even when it arrives at 0.
		Time.timeScale = 0;
		Run("MainMenu");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("MainMenuButtons"));
		Assert.False(Shown("RateUsDialog"));
		Run("MainMenu");
		Run("MainMenu");
		// After three launches the saved count is expected to be 4 and the rate dialog shown in
		// place of the buttons.
		Assert.Equal(4, Saved("ShowRateDialog"));
		Assert.True(Shown("RateUsDialog"));
		Assert.False(Shown("MainMenuButtons"));
	}

	[Fact]
	public void RateDialogLaterClosesItAndLikeRemembersAndOpensTheStore() {
		Run("MainMenu", "ShowRateDialog", "LaterButtonClicked");
		Assert.False(Shown("RateUsDialog"));
		Assert.True(Shown("MainMenuButtons"));
		Assert.Equal(0, Saved("AlreadyRated"));
		Run("MainMenu", "ShowRateDialog", "LikeButtonClicked");
		Assert.False(Shown("RateUsDialog"));
		Assert.Equal(1, Saved("AlreadyRated"));
		Assert.Contains("open: https://play.google.com/store/apps/details?id=", output.ToString());
	}

	[Fact]
	public void PlayShowsTheInterstitialFromTheSecondPressAndOpensLevelSelection() {
		Run("MainMenu", "PlayButtonClicked");
		Assert.Equal("LevelSelection", Scene);
		Assert.Equal(1, Saved("ACU"));
		Assert.Equal(1, Saved("ModeSelection"));
		// The whole buffer is compared, so the first press must print nothing. After the second
		// run the buffer holds exactly one interstitial line.
		Assert.Equal("", output.ToString());
		Run("MainMenu", "PlayButtonClicked");
		Assert.Equal("ad: interstitial\n", output.ToString());
	}

	[Fact]
	public void FreeModeOpensEnvironmentSelection() {
		// The menu is expected to overwrite a saved 1 with 0.
		PlayerPrefs.SetInt("ModeSelection", 1);
		Run("MainMenu", "FreeModeButtonClicked");
		Assert.Equal(0, Saved("ModeSelection"));
		Assert.Equal("Evnironment Selection", Scene);
	}

	[Fact]
	public void ExitDialogOpensFromEscapeAndQuitAndYesQuits() {
		Run("MainMenu", "press Escape");
		Assert.True(Shown("ExitDialog"));
		Assert.False(Shown("MainMenuButtons"));
		Player.Do("NoButtonClicked");
		Assert.False(Shown("ExitDialog"));
		Assert.True(Shown("MainMenuButtons"));
		// Quit only sets a flag, so the test checks the flag instead of any printed line.
		Run("MainMenu", "QuitButtonClicked", "YesButtonClicked");
		Assert.True(Application.quit);
	}

	[Fact]
	public void MoreAppsOpensTheDeveloperPage() {
		Run("MainMenu", "MoreAppsButtonClicked");
		Assert.Contains("open: https://play.google.com/store/apps/developer?id=", output.ToString());
	}

	[Fact]
	public void LevelSelectionUnlocksTheReachedLevelsAndSwapsPages() {
		PlayerPrefs.SetInt("totalLevels", 3);
		// With 3 levels reached, Lock1 to Lock3 should be hidden and Lock4 kept, which this test
		// checks at the page boundary.
		Run("LevelSelection", "UpButtonClicked");
		Assert.False(Shown("Lock3") || Shown("Page1") || Shown("UpButton"));
		Assert.True(Shown("Lock4") && Shown("Page2") && Shown("DownButton"));
		Player.Do("DownButtonClicked");
		Assert.True(Shown("Page1") && Shown("UpButton"));
		Assert.False(Shown("Page2") || Shown("DownButton"));
	}

	[Fact]
	public void PickingALevelSavesItAndBackReturnsToTheMenu() {
		// The integer on the command line reaches the method as its argument. Button 4 is expected
		// to save level 5.
		Run("LevelSelection", "LevelButtonClicked 4");
		Assert.Equal(5, Saved("CurrentLevel"));
		Assert.Equal("BusSelection", Scene);
		Run("LevelSelection", "BackButtonClicked");
		Assert.Equal("MainMenu", Scene);
		// Each of the two runs lays out its own buttonclick sound, so one line is expected per
		// click.
		Assert.Equal("sound: buttonclick\nsound: buttonclick\n", output.ToString());
	}

	[Fact]
	public void BusSelectionShowsCashAndBus1ThenStepsToALockedBus() {
		PlayerPrefs.SetInt("UserCash", 700);
		Run("BusSelection");
		// On opening, the cash text carries a leading space. After a purchase it is expected
		// without one.
		Assert.Equal(" 700", TextOf("Cash"));
		Assert.True(Shown("Bus1"));
		Assert.False(Shown("Bus2") || Shown("Locked"));
		float angle = GameObject.Find("Lifter1").transform.eulerAngles.y;
		Player.Do("wait 1");
		// One second is 50 frames, over which Lifter1 is expected to turn 60 degrees, compared to
		// 2 decimal places.
		Assert.Equal(angle + 60, GameObject.Find("Lifter1").transform.eulerAngles.y, 2);
		Player.Do("LeftButtonClicked");
		Assert.True(Shown("Bus2") && Shown("Locked") && Shown("BuyButton"));
		Assert.False(Shown("Bus1"));
		// Bus2 is expected to show the first entry of busPrices.
		Assert.Equal("Xp 5000", TextOf("BusPrice"));
	}

	[Fact]
	public void BuyingABusWithExactlyItsPriceAsksThenTakesThePrice() {
		PlayerPrefs.SetInt("UserCash", 5000);
		// Cash equal to the price tests the boundary, where buying is allowed.
		Run("BusSelection", "LeftButtonClicked", "BuyButtonClicked");
		Assert.True(Shown("BuyDialog"));
		Assert.False(Shown("LeftButton") || Shown("Locked"));
		Player.Do("NoButtonClickedBuyDialog");
		Assert.False(Shown("BuyDialog"));
		Assert.True(Shown("Locked") && Shown("LeftButton"));
		Assert.Equal(0, Saved("Bus2Status"));
		Run("BusSelection", "LeftButtonClicked", "BuyButtonClicked", "YesButtonClickedBuyDialog");
		Assert.Equal(1, Saved("Bus2Status"));
		Assert.Equal(0, Saved("UserCash"));
		Assert.Equal("0", TextOf("Cash"));
		Assert.False(Shown("BuyDialog") || Shown("Locked"));
	}

	[Fact]
	public void SelectingBus1LoadsTheCurrentLevelAndBackReturnsToLevelSelection() {
		// With ModeSelection 1, selecting should load the level named from CurrentLevel, here
		// Level7.
		PlayerPrefs.SetInt("ModeSelection", 1);
		PlayerPrefs.SetInt("CurrentLevel", 7);
		Run("BusSelection", "SelectButtonClicked");
		Assert.Equal(1, Saved("SelectedBus"));
		Assert.Equal("Level7", Scene);
		Run("BusSelection", "BackButtonClicked");
		Assert.Equal("LevelSelection", Scene);
	}

	[Fact]
	public void VideoRewardAddsFiveHundredOnBothBusScreens() {
		// 300 plus 500 is 800 on BusSelection. The TestBus screen then adds another 500 for 1300,
		// which is also saved.
		PlayerPrefs.SetInt("UserCash", 300);
		Run("BusSelection", "VideoButtonClicked");
		Assert.Equal("800", TextOf("Cash"));
		Run("TestBus", "VideoButtonClicked");
		Assert.Equal("1300", TextOf("Cash"));
		Assert.Equal(1300, Saved("UserCash"));
	}

	[Fact]
	public void TestBusScreenDrivesEitherOwnedForkInLevel1() {
		PlayerPrefs.SetInt("Bus2Status", 1);
		// CurrentLevel is 4, yet either fork should load Level1.
		PlayerPrefs.SetInt("CurrentLevel", 4);
		Run("TestBus");
		Assert.False(Shown("Locked") || Shown("BusPrice"));
		Player.Do("fork2Clicked");
		Assert.Equal(2, Saved("SelectedBus"));
		Assert.Equal("Level1", Scene);
		Run("TestBus", "fork1Clicked");
		Assert.Equal(1, Saved("SelectedBus"));
		Assert.Equal("Level1", Scene);
		Run("TestBus", "BackButtonClicked");
		Assert.Equal("LevelSelection", Scene);
	}

	[Fact]
	public void PlayingALevelShowsTheControlsAndRunsTheClock() {
		// After one second the instantiated environment, named with "(Clone)", should be present
		// and the clock text still empty.
		Run("Level1", "wait 1");
		Assert.True(Shown("ForkLifterEnviroment(Clone)"));
		Assert.False(Shown("LeftArrow"));
		Assert.Equal("", TextOf("Time"));
		Player.Do("ShowGameButtons");
		Assert.True(Shown("LeftArrow") && Shown("RightArrow"));
		Assert.False(Shown("SteeringWheel"));
		Player.Do("wait 0.5");
		// The player lays out LevelTime 65, so half a second after the buttons appear the text is
		// expected to read "1 : 04".
		Assert.Equal("1 : 04", TextOf("Time"));
	}

	[Fact]
	public void RunningOutOfTimeFailsTheLevelOnce() {
		// 64 seconds is not yet enough to fail, and 2 more seconds is. The fail sequence should
		// print exactly once.
		Run("Level1", "ShowGameButtons", "wait 64");
		Assert.False(Shown("GameFailDialog"));
		Player.Do("wait 2");
		Assert.True(Shown("GameFailDialog"));
		Assert.False(Shown("LeftArrow"));
		// The fail path is expected to leave the game slowed to 0.01 rather than stopped.
		Assert.Equal(0.01f, Time.timeScale);
		Assert.Equal("ad: interstitial\nsound: LevelFailSound\nGameOver\n", output.ToString());
	}

	[Fact]
	public void CompletingTheHighestLevelUnlocksTheNextAndPays() {
		PlayerPrefs.SetInt("totalLevels", 3);
		PlayerPrefs.SetInt("CurrentLevel", 3);
		// Finishing level 3 when 3 is the highest reached should raise the count to 4, pay 1000
		// and stop time.
		Run("Level3", "ShowGameButtons", "ShowGameComplete");
		Assert.Equal(4, Saved("totalLevels"));
		Assert.Equal(1000, Saved("UserCash"));
		Assert.True(Shown("GameCompleteDialog"));
		Assert.False(Shown("LeftArrow"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("ad: interstitial\nsound: LevelCompleteSound\n", output.ToString());
	}

	[Fact]
	public void AfterALevelNextReplaysTheSceneForTheNextLevelAndHomeGoesToTheMenu() {
		PlayerPrefs.SetInt("CurrentLevel", 4);
		Run("Level4", "ShowGameComplete", "NextButtonClicked");
		Assert.Equal(5, Saved("CurrentLevel"));
		// Next should save level 5 but reload the same scene name, with time running again.
		Assert.Equal("Level4", Scene);
		Assert.Equal(1, Time.timeScale);
		Run("Level4", "ShowGameComplete", "HomeButtonClicked");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(1, Time.timeScale);
	}
}
