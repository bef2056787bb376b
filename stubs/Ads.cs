// Stand-in for the ad SDKs, Chartboost (ChartboostSDK) and Google's ads (GoogleAd): an ad shown is printed.
using UnityEngine;

namespace ChartboostSDK {
	public enum CBLocation { Default }

	public static class Chartboost {
		static bool cached;
		public static void cacheInterstitial(CBLocation location) => cached = true;
		public static void showInterstitial(CBLocation location) => Debug.Log(cached ? "ad: Chartboost interstitial at " + location : "ad: none cached");
	}
}

public static class GoogleAd {
	public static void ShowInterstitial() => Debug.Log("ad: Google interstitial");
}
