using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on, grouped by the job they serve.
public class RuleTests : GameTest {
	// Forklift browsing.
	[Fact]
	public void RightFromBus1WrapsToBus4AloneWithItsPrice() {
		Player.Open("BusSelection");
		Player.Do("rightButtonClicked");
		Assert.True(Shown("Bus4") && Shown("Locked") && Shown("BuyButton"));
		Assert.False(Shown("Bus1") || Shown("Bus2") || Shown("Bus3"));
		Assert.Equal("Xp 15000", TextOf("BusPrice"));
	}

	[Fact]
	public void LeftFromBus4WrapsToBus1AloneWithoutALock() {
		Player.Open("BusSelection");
		for (int i = 0; i < 4; i++)
			Player.Do("LeftButtonClicked");
		Assert.True(Shown("Bus1"));
		Assert.False(Shown("Bus2") || Shown("Bus3") || Shown("Bus4") || Shown("Locked") || Shown("BuyButton"));
		Assert.Equal("", TextOf("BusPrice"));
	}
}
