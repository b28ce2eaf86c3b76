// Stand-in for the ChartBoost ad network's Android plug-in (ad services are not rebuilt): prints each call and
// keeps which interstitial locations are cached; shows nothing. A null location is the default one.
using System;
using System.Collections.Generic;

public static class ChartBoostAndroid {
	static readonly HashSet<string> cached = new HashSet<string>();

	public static void init(string appId, string appSignature) { Console.WriteLine("ChartBoost: init " + appId); }
	public static void cacheInterstitial(string location) {
		cached.Add(location ?? "");
		Console.WriteLine("ChartBoost: interstitial cached at " + (location ?? "default"));
	}
	public static bool hasCachedInterstitial(string location) { return cached.Contains(location ?? ""); }
	public static void showInterstitial(string location) {
		cached.Remove(location ?? "");
		Console.WriteLine("ChartBoost: interstitial shown at " + (location ?? "default"));
	}
	public static void cacheMoreApps() { Console.WriteLine("ChartBoost: more apps cached"); }
	public static void showMoreApps() { Console.WriteLine("ChartBoost: more apps shown"); }
}
