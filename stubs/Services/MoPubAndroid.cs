// Stand-in for the MoPub ad network's Android plug-in (ad services are not rebuilt): prints each call, shows nothing.
using System;

public enum MoPubAdPlacement { TopLeft }

public static class MoPubAndroid {
	public static void createBanner(string adUnitId, MoPubAdPlacement placement) { Console.WriteLine("MoPub: banner " + adUnitId + " at " + placement); }
	public static void destroyBanner() { Console.WriteLine("MoPub: banner removed"); }
}
