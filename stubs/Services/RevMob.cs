// Stand-in for the RevMob ad network's plug-in (ad services are not rebuilt): prints each call, shows nothing.
using System;
using System.Collections.Generic;

public class RevMob {
	public static RevMob Start(Dictionary<string, string> appIds) {
		Console.WriteLine("RevMob: session started for " + string.Join(", ", appIds.Keys));
		return new RevMob();
	}
	public void ShowPopup() { Console.WriteLine("RevMob: popup shown"); }
	public void ShowFullscreen() { Console.WriteLine("RevMob: fullscreen ad shown"); }
}
