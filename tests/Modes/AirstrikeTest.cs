/*
 * Tests the airstrike mode on a squadron prefab built in code. The squadron holds two planes 3
 * units apart in z, each with a rigidbody, hit collider, smoke emitter, explosion prefab and
 * kinematic bomb child. AirstrikeLevel sets the camera to level 5 with the AIRSTRIKE end mode and
 * a spawn point at x 40 turned -90°. The tests check that a shot plane falls, smokes and explodes
 * on the ground, that a passing enemy plane drops its bomb and counts as missed, and that own
 * planes keep their bombs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AirstrikeTest : ModeGame {
	/// <summary>
	/// The squadron flies at speed 25; side sets each plane's fraction, which the third test uses
	/// to show that own planes cause no miss.
	/// </summary>
	static GameObject Squadron(BelongTo side) {
		GameObject squadron = Host.Prefab("Squadron");
		squadron.AddComponent<AiplanesEskadra>().speed = 25;
		for (int i = 0; i < 2; i++) {
			GameObject plane = Child("Plane" + i, squadron, "Airplane");
			plane.transform.localPosition = new Vector3(0, 0, 3 * i);
			plane.AddComponent<Rigidbody>();
			AirplaneEnemy enemy = plane.AddComponent<AirplaneEnemy>();
			enemy.fraction = side;
			enemy.colliderToHit = plane.AddComponent<Collider>();
			enemy.smokeEmitter = Child("Smoke", plane).AddComponent<ParticleEmitter>();
			// Smoke starts off so the test can see a hit switch it on.
			enemy.smokeEmitter.emit = false;
			enemy.explosion = Host.Prefab("Explosion");
			enemy.explosion.AddComponent<ParticleEmitter>();
			GameObject bomb = Child("AirplaneBomb", plane);
			// The bomb rides along as a kinematic child; the first test later sees it leave its
			// parent and fall below the plane.
			bomb.AddComponent<Rigidbody>().isKinematic = true;
			Child("Capsule", bomb).AddComponent<Collider>();
		}
		return squadron;
	}

	void AirstrikeLevel(BelongTo side) {
		Level<RaldaraCameraAirplanes, GameEngineParatroopers>((c, e) => {
			c.levelId = 5;
			c.levelEndMode = EndLevelMode.AIRSTRIKE;
			c.levelTitle = "AIRSTRIKE";
			c.paratrooperPrefab = Squadron(side);
			c.firstParatrooper.transform.position = new Vector3(40, 0, 10);
			c.firstParatrooper.transform.rotation = Quaternion.Euler(0, -90, 0);
		});
	}

	static AirplaneEnemy[] Planes() {
		return (AirplaneEnemy[])Object.FindSceneObjectsOfType(typeof(AirplaneEnemy));
	}

	[Fact]
	public void ShotPlanesFallBurnAndExplodeAndPassingOnesBombAndCountAsMissed() {
		AirstrikeLevel(BelongTo.ALIES);
		Host.Wait(5.1f);
		AirplaneEnemy[] planes = Planes();
		float x = planes[0].transform.position.x;
		Host.Collide(planes[0].colliderToHit, Swipe());
		// The hit pushes the plane back in x at once, and within one step it starts to drop and
		// smoke.
		Assert.True(planes[0].transform.position.x < x);
		float y = planes[0].transform.position.y;
		Host.Step();
		Assert.True(planes[0].transform.position.y < y);
		Assert.True(planes[0].smokeEmitter.emit);
		// Ground contact as a trigger creates an explosion child, and two seconds later the plane
		// is destroyed.
		Host.Trigger(ground, planes[0].collider);
		Assert.NotNull(planes[0].transform.Find("Explosion(Clone)"));
		Host.Wait(2);
		Assert.False(planes[0]);

		// Within three more seconds the second plane's bomb leaves its parent and falls below it.
		// Two seconds after that the level ends with one hit and a miss, and score 1 is saved
		// under RECORD_KEY5 and posted.
		Host.Wait(3);
		Transform bomb = Planes()[1].transform.Find("AirplaneBomb");
		Host.Wait(3);
		Assert.Null(bomb.parent);
		Assert.True(bomb.position.y < Planes()[1].transform.position.y);
		Host.Wait(2);
		Assert.Contains("AIRSTRIKE SCORE: 1", Host.DrawnTexts());
		Assert.Contains("YOU MISSED TO MANY ENEMY UNITS", Host.DrawnTexts());
		Assert.Equal(1, PlayerPrefs.GetInt("RECORD_KEY5"));
		Assert.Contains("OpenFeint: score 1 posted to leaderboard 1002186", printed.ToString());
	}

	[Fact]
	public void BothPlanesOfASquadronShotOneAfterTheOtherFallAndExplode() {
		AirstrikeLevel(BelongTo.ALIES);
		Host.Wait(5.1f);
		AirplaneEnemy[] planes = Planes();
		Assert.Same(planes[0].transform.parent, planes[1].transform.parent);
		Host.Collide(planes[0].colliderToHit, Swipe());
		Host.Collide(planes[1].colliderToHit, Swipe());
		// Shooting the second plane right after the first still turns its collider into a trigger,
		// so it explodes on ground contact.
		Assert.True(planes[1].collider.isTrigger);
		Host.Trigger(ground, planes[1].collider);
		Assert.NotNull(planes[1].transform.Find("Explosion(Clone)"));
	}

	[Fact]
	public void OwnPlanesThatPassKeepTheirBombsAndCountNoMiss() {
		AirstrikeLevel(BelongTo.AXIS);
		// After 10.5 seconds both own planes have passed x -10 with their bombs still attached,
		// and the HUD still shows a score of 0.
		Host.Wait(10.5f);
		AirplaneEnemy[] planes = Planes();
		Assert.All(planes.Take(2), p => Assert.True(p.transform.position.x < -10));
		Assert.All(planes, p => Assert.NotNull(p.transform.Find("AirplaneBomb")));
		Assert.Contains("0\n", Host.DrawnTexts());
	}
}
