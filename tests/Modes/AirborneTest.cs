/*
 * Tests the paratrooper mode through the ModeGame helpers. Drops come at shrinking intervals from
 * varied x at height 30, weapon hits kill, and landings count as misses that end the level. The
 * record under RECORD_KEY3 is saved and posted only when beaten. The restart test checks that the
 * level's dynamic objects come back in the pose the scene gave them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AirborneTest : ModeGame {
	[Fact]
	public void DropsComeFasterHitsKillLandingsMissAndANewBestIsPosted() {
		// A best of 1 is preset, so a score of 2 beats it and a score of 1 only ties it.
		PlayerPrefs.SetInt("RECORD_KEY3", 1);
		Level<RaldaraCameraParatroopers, GameEngineParatroopers>((c, e) => { });
		var drops = new List<float>();
		// Stepping 10 ms at a time records the time each new paratrooper appears, until four
		// exist.
		while (drops.Count < 4) {
			Host.Step(0.01f);
			if (Paratroopers().Length > drops.Count) drops.Add(Time.time);
		}
		// Each gap between drops must be shorter than the one before.
		Assert.True(drops[1] - drops[0] > drops[2] - drops[1] && drops[2] - drops[1] > drops[3] - drops[2]);
		RaldaraParatrooper[] men = Paratroopers();
		Assert.All(men, p => Assert.InRange(p.transform.parent.position.x, -10f, 30f));
		Assert.All(men, p => Assert.Equal(30f, p.transform.parent.position.y));
		Assert.True(men.Select(p => p.transform.parent.position.x).Distinct().Count() > 1);
		Assert.Contains("0\nBEST: 1", Host.DrawnTexts());

		// Two swipes must give two separate weapon colliders; one hits a body, the other a
		// parachute, and both hits kill.
		Collider first = Swipe(), second = Swipe();
		Assert.NotSame(first, second);
		Host.Collide(men[0].colliderToHit, first);
		Host.Collide(men[1].parachute.collider, second);
		Host.Step();
		Assert.Contains("2\nBEST: 1", Host.DrawnTexts());
		Assert.True(men[0].wasKilled() && men[1].wasKilled());

		// The two remaining men land, and 2.5 seconds later the level ends with 2 saved as the new
		// record and posted.
		Host.Collide(ground, men[2].enemyParts[0].collider);
		Host.Collide(ground, men[3].enemyParts[0].collider);
		Host.Wait(2.5f);
		Assert.Contains("AIRBORNE SCORE: 2", Host.DrawnTexts());
		Assert.Contains("YOU MISSED TO MANY ENEMY UNITS", Host.DrawnTexts());
		Assert.Equal(2, PlayerPrefs.GetInt("RECORD_KEY3"));
		Assert.Contains("OpenFeint: score 2 posted to leaderboard 1002176", printed.ToString());
	}

	[Fact]
	public void RestartPutsTheLevelObjectsBackWhereTheyStood() {
		Level<RaldaraCameraParatroopers, GameEngineParatroopers>((c, e) => {
			Transform objects = GameObject.FindGameObjectWithTag("SceneDynamicObjects").transform;
			// The scene root is moved and turned, and the prefab gets the same tag, before the
			// engine starts; restart must rebuild it at (2,0,0) turned 90°.
			objects.position = new Vector3(2, 0, 0);
			objects.rotation = Quaternion.Euler(0, 90, 0);
			e.levelDynamicObjects = Host.Prefab("DynamicObjects");
			e.levelDynamicObjects.tag = "SceneDynamicObjects";
		});
		Host.Wait(6);
		Host.Click("optionsTxt");
		Host.Wait(1);
		Host.Click("RESTART LEVEL");
		Host.Step();
		Transform again = GameObject.FindGameObjectWithTag("SceneDynamicObjects").transform;
		Assert.Equal(new Vector3(2, 0, 0), again.position);
		Assert.Equal(Quaternion.Euler(0, 90, 0), again.rotation);
	}

	[Fact]
	public void OnlyWeaponsKillAKilledLandingIsNoMissAndATiedBestIsNeitherSavedNorPosted() {
		PlayerPrefs.SetInt("RECORD_KEY3", 1);
		Level<RaldaraCameraParatroopers, GameEngineParatroopers>((c, e) => { });
		Host.Wait(15);
		RaldaraParatrooper[] men = Paratroopers();
		// One paratrooper touching another's parachute kills neither; only a weapon kills.
		Host.Collide(men[0].colliderToHit, men[1].parachute.collider);
		Assert.False(men[0].wasKilled() || men[1].wasKilled());
		Host.Collide(men[0].colliderToHit, Swipe());
		// Man 0 lands after being killed and man 1 lands alive. The level keeps running, so only
		// man 1 counts as a miss until man 2's landing ends it.
		Host.Collide(ground, men[0].enemyParts[0].collider);
		Host.Collide(ground, men[1].enemyParts[0].collider);
		Host.Wait(2.5f);
		Assert.Contains("1\nBEST: 1", Host.DrawnTexts());
		Host.Collide(ground, men[2].enemyParts[0].collider);
		Host.Wait(2.5f);
		Assert.Contains("AIRBORNE SCORE: 1", Host.DrawnTexts());
		// The tie with 1 leaves the record unchanged and posts nothing.
		Assert.Equal(1, PlayerPrefs.GetInt("RECORD_KEY3"));
		Assert.DoesNotContain("OpenFeint: score", printed.ToString());
	}
}
