/*
 * Plays the first allied battle from start to a saved win. It checks the opening caption and far
 * camera view, the aim arrow drawn during a swipe, and the launch velocity that arrow yields. It
 * then checks a direct hit, a second throw whose blast breaks a wall, pushes a vehicle and kills
 * the last enemy, and finally the completion screen, money, saved prefs and posted score.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTest : Game {
	static GameObject Find(string name) { return GameObject.Find(name); }

	[Fact]
	public void ShowsTargetThenSwipesThrowKillsWinsAndSaves() {
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Transform camera = Camera.main.transform;
		Host.Wait(3);
		Assert.Contains("BATTLE 1\n1944", Host.DrawnTexts());
		// The camera starts within one unit of (15,4,-25), and after the click it must reach
		// within 0.2 of (5,2,-10).
		Assert.True(Vector3.Distance(camera.position, new Vector3(15, 4, -25)) < 1);
		Host.Click(480, 320);
		Host.Wait(5);
		Assert.True(Vector3.Distance(camera.position, new Vector3(5, 2, -10)) < 0.2f);
		Assert.DoesNotContain("BATTLE 1\n1944", Host.DrawnTexts());
		Assert.Contains("0 OF 2\n0", Host.DrawnTexts());

		// The drag passes through two points on one line, and the arrow drawn for it is then
		// measured.
		Host.MouseDown(250, 400);
		Host.MouseDrag(330, 300);
		Host.MouseDrag(403, 231);
		Host.Wait(1);
		GuiDraw head = Host.Drawn("endTexture");
		GuiDraw line = Host.draws.First(d => d.text == "lineTexture");
		Assert.Equal(-45, head.angle, 0);
		// The tip is the centre of the endTexture rect, and the start is the line rect's left edge
		// moved down 640/80 = 8 px. The line's angle must equal minus the tip's bearing from that
		// start, with y flipped because GUI y grows downward.
		Vector2 tip = new Vector2(head.rect.x + head.rect.width / 2, head.rect.y + head.rect.height / 2);
		Vector2 start = new Vector2(line.rect.x, line.rect.y + 640 / 80);
		Assert.Equal(-line.angle, Mathf.Atan2(start.y - tip.y, tip.x - start.x) * Mathf.Rad2Deg, 1);
		Host.MouseUp(403, 231);
		GameObject grenade = Find("Grenade(Clone)");
		Vector3 v = grenade.rigidbody.velocity;
		// The launch velocity keeps the drawn angle, and its speed is weapon range × 100 × 0.02 ×
		// arrow length / 640, so a longer drag throws harder.
		Assert.Equal(-line.angle, Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 1);
		Assert.Equal(Manager.getCurrentWeapon().range * 100 * 0.02f * (tip - start).magnitude / 640, v.magnitude, 1);
		// One grenade of the ten owned is used by the throw.
		Assert.Equal(9, Manager.getCurrentWeapon().getOwnedNumber());
		Host.Wait(0.5f);
		Assert.True(camera.position.x > 15);
		Host.Collide(Find("Enemy1").GetComponent<RaldaraEnemy>().colliderToHit, grenade.collider);
		// A single step is enough for the direct hit to show 100 points in the HUD.
		Host.Step();
		Assert.Contains("1 OF 2\n100", Host.DrawnTexts());
		Host.Wait(9);
		Assert.Contains("9", Host.DrawnTexts());

		// A flatter swipe to (430,340) sends the second grenade at the brick wall, where it and
		// its explosion are found at x 11.5 after 0.3 seconds.
		Host.MouseDown(250, 400);
		Host.MouseDrag(430, 340);
		Host.Wait(1);
		Host.MouseUp(430, 340);
		grenade = Find("Grenade(Clone)");
		Host.Wait(0.3f);
		Assert.Equal(11.5f, grenade.transform.position.x, 1);
		Assert.Equal(11.5f, Find("GrenadeExplosion(Clone)").transform.position.x, 1);
		Collider blast = grenade.transform.Find("Collider").collider;
		// The blast collider is fed trigger entries for the wall, the vehicle body and Enemy2
		// before one step resolves them.
		Host.Trigger(blast, Find("BrickWall").transform.Find("Wall").collider, true);
		Host.Trigger(blast, Find("Body").collider, true);
		Host.Trigger(blast, Find("Enemy2").collider, true);
		Host.Step();
		// The wall child must be replaced by fragments, both wheels and the body must gain
		// positive x velocity, Enemy2 must die, and points must reach 200.
		Assert.Null(Find("BrickWall").transform.Find("Wall"));
		Assert.NotNull(Find("BrickWall").transform.Find("WallFragments(Clone)"));
		Assert.True(Find("Wheel1").rigidbody.velocity.x > 0 && Find("Wheel2").rigidbody.velocity.x > 0);
		Assert.True(Find("Body").rigidbody.velocity.x > 0);
		Assert.True(Find("Enemy2").GetComponent<RaldaraEnemy>().wasKilled());
		Assert.Equal(200, Manager.getTotalPoints());
		Host.Wait(2.5f);
		Assert.True(grenade == null);
		Assert.Contains("BATTLE 1 COMPLETED!", Host.DrawnTexts());
		// 426 less the 200 kill points leaves 226, which is also what the money grows by from its
		// starting 100.
		Assert.Contains("SCORE: 426\nTIME: 00:22:349", Host.DrawnTexts());
		Assert.Equal(new[] { "medalsNormalAliesTxt0", "medalsNormalAliesTxt1", "medalsFadedAliesTxt2" }, Host.DrawnTexts().Where(t => t.Contains("AliesTxt")));
		Assert.Equal(426, Manager.getTotalPoints());
		Assert.Equal(100 + 226, Manager.getCurrenMoney());
		Assert.Equal(426, PlayerPrefs.GetInt("POINTS_KEYALIES"));
		// The allied level data string must match exactly after the win.
		Assert.Equal("0:1:2|1:0:0", PlayerPrefs.GetString("LEVELS_DATA_KEYALIES"));
		Assert.Contains("OpenFeint: score 426 posted to leaderboard 1002156", printed.ToString());
	}
}
