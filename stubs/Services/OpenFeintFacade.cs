// Stand-in for the OpenFeint leaderboard service's plug-in (sign-in services are not rebuilt): a local player is
// logged in once it is initialized; it keeps the best score per leaderboard and prints each call.
using System;
using System.Collections.Generic;

public class OpenFeintFacade {
	bool initialized;
	readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

	public void Init(string name, string key, string secret, string appId, int options) {
		initialized = true;
		Console.WriteLine("OpenFeint: initialized " + name);
	}
	public bool isInitialized() { return initialized; }
	public bool isUserLoggedIn() { return initialized; }
	public void SubmitScore(string leaderboardId, long score) {
		long best;
		if (!bestScores.TryGetValue(leaderboardId, out best) || score > best) bestScores[leaderboardId] = score;
		Console.WriteLine("OpenFeint: score " + score + " posted to leaderboard " + leaderboardId);
	}
	public void OpenDashboard() { Console.WriteLine("OpenFeint: dashboard opened"); }
	public void LaunchDashboardWithLeaderboardID(string leaderboardId) {
		long best;
		Console.WriteLine("OpenFeint: leaderboard " + leaderboardId + " opened, best " +
			(bestScores.TryGetValue(leaderboardId, out best) ? best.ToString() : "none"));
	}
}
