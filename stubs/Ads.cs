// Stand-ins for the ad services, which can't be had here: each prints the ad it would show.
using System;

public static class AdMediator {
	public static void showInterstitial() {
		Console.WriteLine("ad: interstitial");
	}
}

public static class AddsCalling {
	public static void SplasAds() {
		Console.WriteLine("ad: splash");
	}
}
