/*
 * Checks what the ad and leaderboard code writes to the captured output. Printed splits that
 * output into lines, trims their ends and keeps those containing a fragment, so every assertion
 * counts or orders log lines. The ad tests call Manager's cache and show methods directly to stand
 * for level ends. The OpenFeint test reads the stored best score from the log before posting, so
 * its expectations hold whatever best existed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsAndLeaderboardsTest : Game {
	string[] Printed(string part) {
		// TrimEnd drops trailing spaces or a carriage return so that whole-line equality checks
		// match.
		return printed.ToString().Split('\n').Select(l => l.TrimEnd()).Where(l => l.Contains(part)).ToArray();
	}

	// UnityEngine.Random is seeded in Host.Reset: 0.249 0.111 0.467 0.772 0.658 0.433 0.354 0.944 0.101 0.642 0.029 0.248 0.320 0.990
	[Fact]
	public void AwakeStartsTheNetworksTheMenuShowsOneBannerAndLevelEndsShowInterstitials() {
		StartGame();
		Assert.Single(Printed("RevMob: session started"));
		Assert.Single(Printed("ChartBoost: init"));
		Host.LoadLevel(Level0.MainMenu);
		Host.Wait(2);
		Assert.Single(Printed("MoPub: banner"));
		// Fourteen level ends, each caching before showing. Twelve of the shown ads are ChartBoost
		// interstitials, the eighth (index 7) is the RevMob fullscreen ad and the fourteenth is
		// the RevMob popup.
		for (int level = 0; level < 14; level++) {
			Manager.cacheInterstitialIfNeeded();
			Manager.showAdvertIfNeeded();
		}
		string[] shown = Printed(" shown");
		Assert.Equal(14, shown.Length);
		Assert.Equal(12, shown.Count(l => l == "ChartBoost: interstitial shown at default"));
		Assert.Equal("RevMob: fullscreen ad shown", shown[7]);
		Assert.Equal("RevMob: popup shown", shown[13]);
		Assert.Single(Printed("more apps cached"));
	}

	[Fact]
	public void WithoutARevMobSessionALevelEndShowsMoreAppsWhenNothingIsCached() {
		// Clearing the flag on the prefab before start stops any RevMob session; re-enabling it on
		// the manager afterwards still lets ChartBoost show ads.
		prefab.hasIntersistialAdvert = false;
		StartGame();
		Assert.Empty(Printed("RevMob"));
		Manager.hasIntersistialAdvert = true;
		Manager.cacheInterstitialIfNeeded();
		// One cache followed by four shows produces exactly two shown ads: the cached
		// interstitial, then more apps.
		for (int level = 0; level < 4; level++) Manager.showAdvertIfNeeded();
		Assert.Equal(new[] { "ChartBoost: interstitial shown at default", "ChartBoost: more apps shown" }, Printed(" shown"));
	}

	[Fact]
	public void OpenFeintOpensTheDashboardAndLeaderboardsAndKeepsTheBestScore() {
		OpenFeintManager feint = OpenFeintManager.getInstance();
		Assert.True(feint.connectToOpenFeint());
		// Clears the connection output so that opened holds only the lines from the open calls
		// below.
		printed.GetStringBuilder().Clear();
		Assert.True(feint.openDashboard());
		Assert.True(feint.openLeaderboardAirborne());
		Assert.True(feint.openLeaderboardAirstrike());
		Assert.True(feint.openLeaderboardScoreFraction(BelongTo.AXIS));
		Assert.True(feint.openLeaderboardScoreFraction(BelongTo.ALIES));
		string[] opened = Printed("OpenFeint: ");
		Assert.Equal("OpenFeint: dashboard opened", opened[0]);
		// The ids follow the call order: airborne 1002176, airstrike 1002186, AXIS score 1002166,
		// ALIES score 1002156.
		Assert.Equal(new[] { "1002176", "1002186", "1002166", "1002156" }, opened.Skip(1).Select(l => l.Split(' ')[2]));

		string best = opened[4].Split("best ")[1];
		// The fifth open line ends with "best " and then either none, which counts as 0, or a
		// number.
		int top = best == "none" ? 0 : int.Parse(best);
		Assert.True(feint.postScoreResult(BelongTo.ALIES, top + 50));
		Assert.True(feint.postScoreResult(BelongTo.ALIES, top + 10));
		Assert.True(feint.postAirborneResult(7));
		Assert.True(feint.postAirstrikeResult(8));
		feint.openLeaderboardScoreFraction(BelongTo.ALIES);
		// Skip(5) passes the five open lines already checked. The reopened ALIES board reports
		// top+50, so the later, lower top+10 does not replace the best.
		Assert.Equal(new[] {
			"OpenFeint: score " + (top + 50) + " posted to leaderboard 1002156", "OpenFeint: score " + (top + 10) + " posted to leaderboard 1002156",
			"OpenFeint: score 7 posted to leaderboard 1002176", "OpenFeint: score 8 posted to leaderboard 1002186",
			"OpenFeint: leaderboard 1002156 opened, best " + (top + 50) }, Printed("OpenFeint: ").Skip(5));
	}
}
