/*
 * Checks the edge cases and branches under the game's main features, on the same GameTest setup:
 * wraparound in bus browsing, exact-price and one-short purchases, owned buses, the cap on
 * unlocked levels, rating suppression, control schemes, the paused clock, repeated completions and
 * the TestBus purchase. Each test states the saved values it relies on and then asserts on scene,
 * prefs, visibility and text.
 */
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on, grouped by the job they serve.
public class RuleTests : GameTest {
	// Forklift browsing, buying and selecting.
	[Fact]
	public void RightFromBus1WrapsToBus4AloneWithItsPrice() {
		// Going right from Bus1 should wrap to Bus4, whose price is the third entry, 15000.
		Run("BusSelection", "rightButtonClicked");
		Assert.True(Shown("Bus4") && Shown("Locked") && Shown("BuyButton"));
		Assert.False(Shown("Bus1") || Shown("Bus2") || Shown("Bus3"));
		Assert.Equal("Xp 15000", TextOf("BusPrice"));
	}

	[Fact]
	public void LeftFromBus4WrapsToBus1AloneWithoutALock() {
		// Four lefts go Bus1, Bus2, Bus3, Bus4 and back to Bus1, which is owned from the start and
		// so shows no price.
		Run("BusSelection", "LeftButtonClicked", "LeftButtonClicked", "LeftButtonClicked", "LeftButtonClicked");
		Assert.True(Shown("Bus1"));
		Assert.False(Shown("Bus2") || Shown("Bus3") || Shown("Bus4") || Shown("Locked") || Shown("BuyButton"));
		Assert.Equal("", TextOf("BusPrice"));
	}

	[Fact]
	public void OneLessThanThePriceOpensTheNotEnoughDialogAndChangesNothing() {
		// 4999 is one short of Bus2's price of 5000.
		PlayerPrefs.SetInt("UserCash", 4999);
		Run("BusSelection", "LeftButtonClicked", "BuyButtonClicked");
		Assert.True(Shown("NotEnoughCashDialog"));
		Assert.False(Shown("BuyDialog") || Shown("LeftButton"));
		Player.Do("OkButtonNotEnoughCash");
		Assert.False(Shown("NotEnoughCashDialog"));
		Assert.True(Shown("Locked") && Shown("LeftButton"));
		Assert.Equal(4999, Saved("UserCash"));
		Assert.Equal(0, Saved("Bus2Status"));
	}

	[Fact]
	public void SelectingALockedBusOpensTheBuyFlow() {
		PlayerPrefs.SetInt("UserCash", 5000);
		Run("BusSelection", "LeftButtonClicked", "SelectButtonClicked");
		Assert.True(Shown("BuyDialog"));
		Assert.Equal("BusSelection", Scene);
	}

	[Fact]
	public void AnOwnedBusShowsNoLockOrPriceAndSelectsIntoFreeMode() {
		// ModeSelection keeps its default of 0 here, so selecting should go to FreeMode and not to
		// a numbered level.
		PlayerPrefs.SetInt("Bus3Status", 1);
		Run("BusSelection", "LeftButtonClicked", "LeftButtonClicked");
		Assert.True(Shown("Bus3"));
		Assert.False(Shown("Locked") || Shown("BuyButton"));
		Assert.Equal("", TextOf("BusPrice"));
		Player.Do("SelectButtonClicked");
		Assert.Equal(3, Saved("SelectedBus"));
		Assert.Equal("FreeMode", Scene);
	}

	// Level locks and the rate dialog.
	[Fact]
	public void MoreThanTwentyReachedLevelsStillUnlockTwenty() {
		// Only 20 lock objects are laid out, so a count above 20 must still hide all of them.
		PlayerPrefs.SetInt("totalLevels", 21);
		Run("LevelSelection");
		Assert.False(Shown("Lock1") || Shown("Lock20"));
	}

	[Fact]
	public void TheRateDialogNeverShowsOnceRated() {
		PlayerPrefs.SetInt("ShowRateDialog", 3);
		PlayerPrefs.SetInt("AlreadyRated", 1);
		Run("MainMenu");
		Assert.False(Shown("RateUsDialog"));
	}

	// Controls and the clock.
	[Fact]
	public void ControlSchemesTwoAndThreeHideTheirButtons() {
		// Prefs are read from the file on each call, so changing Controls between commands takes
		// effect on the next ShowGameButtons without reloading the scene.
		PlayerPrefs.SetInt("Controls", 2);
		Run("FreeMode", "ShowGameButtons");
		Assert.True(Shown("SteeringWheel"));
		Assert.False(Shown("LeftArrow") || Shown("RightArrow"));
		PlayerPrefs.SetInt("Controls", 3);
		Player.Do("ShowGameButtons");
		Assert.False(Shown("LeftArrow") || Shown("RightArrow") || Shown("SteeringWheel"));
	}

	[Fact]
	public void TheClockStopsWhileTheGameIsPaused() {
		PauseMenuScript.isGamePaused = true;
		// While paused, 70 seconds passes the 65-second limit without failing the level. After
		// unpausing, the clock should read as if it had just started.
		Run("Level1", "ShowGameButtons", "wait 70");
		Assert.Equal("", TextOf("Time"));
		Assert.False(Shown("GameFailDialog"));
		PauseMenuScript.isGamePaused = false;
		Player.Do("wait 0.5");
		Assert.Equal("1 : 04", TextOf("Time"));
	}

	// Completion.
	[Fact]
	public void ReplayingALowerLevelPaysButUnlocksNothing() {
		PlayerPrefs.SetInt("totalLevels", 4);
		PlayerPrefs.SetInt("CurrentLevel", 2);
		PlayerPrefs.SetInt("UserCash", 500);
		// Replaying level 2 below the 4 reached should keep the count at 4 and still pay 1000: 500
		// plus 1000 is 1500.
		Run("Level2", "ShowGameComplete");
		Assert.Equal(4, Saved("totalLevels"));
		Assert.Equal(1500, Saved("UserCash"));
	}

	[Fact]
	public void NextAfterLevelTwentyGoesToTheMenu() {
		PlayerPrefs.SetInt("CurrentLevel", 20);
		// Next from the last level is expected to leave the level list, even with no completion
		// first.
		Run("Level20", "NextButtonClicked");
		Assert.Equal("MainMenu", Scene);
	}

	// The test bus screen.
	[Fact]
	public void TestBusFork2IsLockedUntilTenThousandBuysIt() {
		// 9999 is one short of the fork's price of 10000. Choosing the locked fork should stay on
		// TestBus.
		PlayerPrefs.SetInt("UserCash", 9999);
		Run("TestBus", "fork2Clicked");
		Assert.Equal("TestBus", Scene);
		Player.Do("unLockedButtonClicked");
		Assert.True(Shown("NotEnoughCashDialog"));
		Player.Do("OkButtonNotEnoughCash");
		Assert.True(Shown("Locked") && Shown("BusPrice"));
		PlayerPrefs.SetInt("UserCash", 10000);
		Run("TestBus", "unLockedButtonClicked");
		Assert.True(Shown("BuyDialog"));
		Player.Do("YesButtonClickedBuyDialog");
		Assert.Equal(1, Saved("Bus2Status"));
		Assert.Equal(0, Saved("UserCash"));
		Assert.False(Shown("Locked") || Shown("BusPrice") || Shown("BuyDialog"));
	}
}
