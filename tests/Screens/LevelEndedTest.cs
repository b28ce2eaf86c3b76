/*
 * Checks the win screen of the first allied battle and provides Throw to the other screen tests.
 * Throw swipes from the screen centre and can report a hit on a named enemy's collider. It waits
 * 13 seconds for the throw to play out and returns the weapon object's name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEndedTest : Game {
	// A swipe throws the current weapon; the hit it makes, if any, is reported as physics would.
	internal static string Throw(string hitSoldier = null) {
		Host.MouseDown(480, 320);
		Host.MouseDrag(420, 360);
		Host.MouseUp(420, 360);
		GameObject weapon = GameObject.FindGameObjectsWithTag("Weapon").Last();
		// hitSoldier must name an active object that has a RaldaraEnemy component, or this line
		// throws.
		if (hitSoldier != null) Host.Collide(weapon.collider, GameObject.Find(hitSoldier).GetComponent<RaldaraEnemy>().colliderToHit);
		Host.Wait(13);
		return weapon.name;
	}

	[Fact]
	public void AWonBattleShowsCompletedWithMedalsAndItsButtonsLeadOn() {
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Host.Wait(6);
		Throw("Enemy1");
		Throw("Enemy2");
		Assert.Contains("BATTLE 1 COMPLETED!", Host.DrawnTexts());
		Assert.Contains(Host.DrawnTexts(), t => t.StartsWith("SCORE: ") && t.Contains("\nTIME: "));
		// Two kills draw medals 0 and 1 in full and medal 2 faded.
		Assert.Equal(new[] { "medalsNormalAliesTxt0", "medalsNormalAliesTxt1", "medalsFadedAliesTxt2" },
			Host.DrawnTexts().Where(t => t.StartsWith("medals") && t != "medalsTxt"));
		Host.Click("leaderboardsTxt");
		// The battle's leaderboard is 1002156, the same id used for the ALIES score.
		Assert.Contains("OpenFeint: leaderboard 1002156 opened", printed.ToString());

		Host.Click("barracksTxt");
		Host.Wait(2);
		Assert.Contains("barracksTitle", Host.DrawnTexts());
		Host.Click("returnTxt");
		Host.Wait(2);
		Assert.DoesNotContain("barracksTitle", Host.DrawnTexts());
		Host.Click("nextLevelTxt");
		Host.Wait(1.5f);
		Assert.Equal("load " + Level0.MapLevel[(int)BelongTo.ALIES], Host.log.Last());
	}
}
