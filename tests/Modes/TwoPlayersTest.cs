/*
 * Exercises the two-player paratrooper mode. TwoPlayerLevel builds the level through
 * ModeGame.Level with the multiplayer control and engine types, adds a second player and an AXIS
 * allied-trooper template, and sets medal thresholds. One test walks through name entry, the split
 * screen, the three-minute timer, hits made from each half and the final tally. The other checks
 * that nothing drops before play starts by itself five seconds after GO, and that a landed trooper
 * leaves the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TwoPlayersTest : ModeGame {
	void TwoPlayerLevel() {
		Level<RaldaraCameraParatroopersMultiplayer, GameEngineParatroopersMultiplayer>((c, e) => {
			// The second player sits at x 25, inside the -10 to 30 movement range that Level sets.
			new GameObject("Soldier2") { tag = "Player2" }.transform.position = new Vector3(25, 0, 0);
			c.withAliedParatroopers = true;
			c.aliedParatrooperPrefab = Paratrooper(BelongTo.AXIS);
			e.shootsForMedals = new[] { 10, 20, 30 };
			e.pointsForMedals = new[] { 300, 200, 100 };
		});
		Host.Wait(1.5f);
	}

	[Fact]
	public void NamedPlayersShootOnTheirHalvesForThreeMinutesAndSeeBothKills() {
		TwoPlayerLevel();
		Assert.Contains("INSERT NAMES", Host.DrawnTexts());
		Assert.Contains("Player2", Host.DrawnTexts());
		Host.Click("Player1");
		Host.Type("Anna");
		Host.Click("GO!");
		Host.Wait(1.5f);
		GuiDraw blue = Host.Drawn("blueTexture"), red = Host.Drawn("redTexture");
		// The screen is split at x 480: the blue texture covers 0–480 and the red one 480–960.
		Assert.Equal(new Rect(0, 0, 480, 640), blue.rect);
		Assert.Equal(new Rect(480, 0, 480, 640), red.rect);
		Assert.Contains("Anna", Host.DrawnTexts());
		Assert.Contains("Player2", Host.DrawnTexts());

		Host.MouseDown(480, 320);
		Assert.Contains("03:00:000", Host.DrawnTexts());
		Host.MouseUp(480, 320);
		Host.Wait(12);
		// 12 seconds after the 03:00:000 start, the timer text begins with 02:4.
		Assert.Contains(Host.DrawnTexts(), t => t?.StartsWith("02:4") == true);
		RaldaraParatrooper[] enemies = Paratroopers().Where(p => p.fraction == BelongTo.ALIES).ToArray();
		RaldaraParatrooper allied = Paratroopers().First(p => p.fraction == BelongTo.AXIS);
		// left starts at x 300, on the blue half, and right at x 700, on the red half.
		Collider left = Swipe(), right = Swipe(700);
		Host.Collide(enemies[0].colliderToHit, left);
		Host.Collide(enemies[1].colliderToHit, left);
		Host.Collide(allied.colliderToHit, right);
		Host.Step();
		Assert.Equal(0f, Host.Drawn("1").rect.x);
		Assert.Equal(768f, Host.Drawn("2").rect.x);

		// 170 seconds in 0.25-second steps, added to the earlier 12, gives 182 seconds and passes
		// the three-minute limit.
		Host.Wait(170, 0.25f);
		Assert.Contains("Good job!", Host.DrawnTexts());
		Assert.Contains(Host.DrawnTexts(), t => t?.EndsWith("Anna: 1\nPlayer2: 2") == true);
		// The two-player result leaves the level-3 record unset and posts nothing to leaderboard
		// 1002176.
		Assert.Equal(-1, PlayerPrefs.GetInt("RECORD_KEY3", -1));
		Assert.DoesNotContain("leaderboard 1002176", printed.ToString());
	}

	[Fact]
	public void NothingDropsBeforeGoAndPlayStartsByItselfFiveSecondsAfter() {
		TwoPlayerLevel();
		Host.Wait(10);
		Assert.Empty(Paratroopers());
		Host.Click("GO!");
		// At 4.9 seconds nothing has dropped and no timer text is drawn; one more second crosses
		// the five-second mark.
		Host.Wait(4.9f);
		Assert.Empty(Paratroopers());
		Assert.DoesNotContain(Host.DrawnTexts(), t => t?.StartsWith("0") == true);
		Host.Wait(1);
		Assert.Contains(Host.DrawnTexts(), t => t?.StartsWith("02:59") == true);
		RaldaraParatrooper landing = Paratroopers().First();
		// The ground touching the legs removes the trooper by the next step.
		Host.Collide(ground, landing.enemyParts[0].collider);
		Host.Step();
		Assert.DoesNotContain(landing, Paratroopers());
	}
}
