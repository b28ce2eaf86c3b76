/*
 * Covers the failure and airborne end screens. The first test hits a prisoner to fail the battle,
 * replays it, runs out of shots with five throws that hit nothing, and leaves for the map. The
 * second swaps in a hand-built airborne scene through Host.levelLoader and lands its only trooper
 * on the ground to end the run. It then checks the score screen, the airborne leaderboard and the
 * return to the main menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndingsTest : Game {
	[Fact]
	public void LossesShowFailedWithTheirReasonAndReplayRestartsTheBattle() {
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Host.Wait(6);
		// A prisoner hit gives its own failure reason, and no medals or next-level button are
		// drawn.
		LevelEndedTest.Throw("Prisoner");
		Assert.Contains("BATTLE 1 FAILED!", Host.DrawnTexts());
		Assert.Contains("YOU SHOULDN'T KILL YOUR SOLDIERS", Host.DrawnTexts());
		Assert.DoesNotContain(Host.DrawnTexts(), t => t.StartsWith("medals") || t == "nextLevelTxt");

		Host.Click("replayTxt");
		Host.Wait(6);
		Assert.Contains("0 OF 2\n0", Host.DrawnTexts());
		Assert.DoesNotContain("replayTxt", Host.DrawnTexts());
		// Five throws that hit nothing use up the battle's shots.
		for (int i = 0; i < 5; i++) LevelEndedTest.Throw();
		Assert.Contains("YOU USED TOO MANY SHOTS", Host.DrawnTexts());
		Host.Click("mapTxt");
		Host.Wait(1.5f);
		Assert.Equal("load " + Level0.MapLevel[(int)BelongTo.ALIES], Host.log.Last());
	}

	[Fact]
	public void AnAirborneEndingShowsTheScoreItsLeaderboardAndBackToTheMenu() {
		StartGame();
		Collider ground = null, legs = null;
		Host.levelLoader = level => {
			// The loader runs on every load but builds only the airborne scene; other levels load
			// unchanged.
			if (level != Level0.AirborneLevel) return;
			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			GameEngineParatroopers engine = camera.AddComponent<GameEngineParatroopers>();
			engine.enemiesToKill = -1;
			// With a limit of 1, the one landed trooper is enough to end the run.
			engine.maxFailedNumber = 1;
			RaldaraCameraParatroopers control = camera.AddComponent<RaldaraCameraParatroopers>();
			control.levelTitle = "AIRBORNE";
			control.levelEndMode = EndLevelMode.AIRBORNE;
			control.paratrooperPrefab = Host.Prefab("Paratrooper");
			control.firstParatrooper = new GameObject("FirstParatrooper");
			new GameObject("Player") { tag = "Player" };
			new GameObject("SceneDynamicObjects") { tag = "SceneDynamicObjects" };
			GameObject trooper = new GameObject("Paratrooper");
			trooper.transform.parent = new GameObject("Drop").transform;
			trooper.AddComponent<Rigidbody>();
			RaldaraParatrooper paratrooper = trooper.AddComponent<RaldaraParatrooper>();
			paratrooper.fraction = BelongTo.ALIES;
			paratrooper.enemyParts = new GameObject[0];
			// enemyParts is empty, so the landing comes from these BodyPart-tagged legs parented
			// under the trooper touching the ground.
			legs = new GameObject("Legs") { tag = "BodyPart" }.AddComponent<Collider>();
			legs.transform.parent = trooper.transform;
			ground = new GameObject("Ground").AddComponent<Collider>();
			ground.gameObject.AddComponent<ParatrooperGroundCollider>();
		};
		Host.Click("singlePlayerButton");
		Host.Wait(2);
		Host.Click("airboneButton");
		Host.Wait(1);
		Host.Collide(ground, legs);
		Host.Wait(3);
		Assert.Contains("AIRBORNE SCORE: 0", Host.DrawnTexts());
		Assert.Contains("YOU MISSED TO MANY ENEMY UNITS", Host.DrawnTexts());
		Assert.DoesNotContain(Host.DrawnTexts(), t => t == "barracksTxt" || t == "mapTxt" || t.StartsWith("medals"));
		Host.Click("leaderboardsTxt");
		// The airborne ending opens 1002176, the same id openLeaderboardAirborne uses.
		Assert.Contains("OpenFeint: leaderboard 1002176 opened", printed.ToString());
		Host.Click("returnTxt");
		Host.Wait(1.5f);
		Assert.Equal("load " + Level0.MainMenu, Host.log.Last());
	}
}
