/*
 * Checks battle scoring lookups and a few rule cases on the allied battle. It covers medals and
 * points by number of shots, a loss when one blast kills both enemies and the own prisoner, a
 * head's yaw when a weapon stays far off, and a fast shell meeting a thin wall. Throw performs the
 * same swipe as the other battle tests, and Fight waits ten seconds before a throw.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleRulesTest : Game {
	/// <summary>
	/// Swipes from (250,400) to (403,231), holds for a second, releases, then returns the grenade
	/// clone the release created.
	/// </summary>
	static GameObject Throw() {
		Host.MouseDown(250, 400);
		Host.MouseDrag(403, 231);
		Host.Wait(1);
		Host.MouseUp(403, 231);
		return GameObject.Find("Grenade(Clone)");
	}

	static void Fight() {
		Host.Wait(10);
	}

	[Fact]
	public void MedalsAndPointsGoByShotsBeyondTheTableNone() {
		GameEngine engine = BattleLevel.Load(prefab, BelongTo.ALIES).GetComponent<GameEngine>();
		Assert.Equal(3, engine.getMedalsNumber(1));
		Assert.Equal(0, engine.getMedalsNumber(4));
		// With one shot the base is 300 and with four shots it is 100. The second argument adds 10
		// when it is 60 and 1 when it is 600.
		Assert.Equal(300 + 10, engine.getPointsNumber(1, 60));
		Assert.Equal(100 + 1, engine.getPointsNumber(4, 600));
	}

	[Fact]
	public void ABlastThatKillsTheLastEnemyAndOwnSoldierLoses() {
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Fight();
		GameObject grenade = Throw();
		// After 4.2 seconds the blast collider is fed trigger entries for both enemies and the
		// prisoner, so all three are hit by the same explosion.
		Host.Wait(4.2f);
		Collider blast = grenade.transform.Find("Collider").collider;
		foreach (string soldier in new[] { "Enemy1", "Enemy2", "Prisoner" }) Host.Trigger(blast, GameObject.Find(soldier).collider, true);
		Host.Wait(2.5f);
		Assert.Contains("BATTLE 1 FAILED!", Host.DrawnTexts());
		Assert.Contains("YOU SHOULDN'T KILL YOUR SOLDIERS", Host.DrawnTexts());
		// Points stay at the 200 from the two kills, the battle is handed to the axis side, and no
		// score is posted.
		Assert.Equal(200, Manager.getTotalPoints());
		Assert.Equal(BelongTo.AXIS, Manager.getBelongToForBattle(0));
		Assert.DoesNotContain("OpenFeint: score", printed.ToString());
	}

	[Fact]
	public void AHeadTurnsBackFromAWeaponBeyondItsWatchDistance() {
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Transform head = GameObject.Find("Enemy1").transform.Find("Head");
		head.gameObject.AddComponent<EnemyHead>();
		Fight();
		GameObject grenade = Throw();
		// Made kinematic and moved to x -40, the grenade stays far from Enemy1 for a second, and
		// the added EnemyHead must leave the head's yaw at 0.
		grenade.rigidbody.isKinematic = true;
		grenade.transform.position = new Vector3(-40, 50, 0);
		Host.Wait(1);
		Assert.Equal(0f, head.localRotation.eulerAngles.y);
	}

	[Fact]
	public void AFastWeaponExplodesAtTheFaceOfAThinWallThatItWouldCrossInOneStep() {
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Fight();
		GameObject shell = Throw();
		// Placed at x 9 and moving at 14 units per second, the shell must explode at x 11.5,
		// checked to two decimals.
		shell.transform.position = new Vector3(9, 1, 0);
		shell.rigidbody.velocity = new Vector3(14, 0, 0);
		Host.Wait(0.5f);
		Assert.Equal(11.5f, GameObject.Find("GrenadeExplosion(Clone)").transform.position.x, 2);
	}
}
