/*
 * Plays one allied battle through its in-battle options menu. A first throw kills one enemy and
 * spends a throw. The shared Options helper then opens each button, and RESTART LEVEL is checked
 * to bring back the enemies, the kill count and the throws. View mode is checked for drag panning
 * and two-finger pinch zoom, and RETURN TO MAP for its entry in the host's load log. The steps
 * share one engine and camera reference, so their order matters: the restart assertions only mean
 * something after the earlier kill and spent throw.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleOptionsTest : Game {
	/// <summary>
	/// Opens the options menu and presses one of its buttons by label, waiting a second after each
	/// click so the next lookup sees the redrawn menu.
	/// </summary>
	static void Options(string button) {
		Host.Click("optionsTxt");
		Host.Wait(1);
		Host.Click(button);
		Host.Wait(1);
	}

	[Fact]
	public void OptionsButtonsRestartAndViewModePansAndPinchZooms() {
		BattleLevel.Load(prefab, BelongTo.ALIES);
		GameEngine engine = Camera.main.GetComponent<GameEngine>();
		Transform camera = Camera.main.transform;
		// Clicking the screen centre dismisses the opening view, and the five seconds let the
		// camera settle before the swipe.
		Host.Click(480, 320);
		Host.Wait(5);
		Host.MouseDown(250, 400);
		Host.MouseDrag(403, 231);
		Host.Wait(1);
		Host.MouseUp(403, 231);
		// The grenade is made to touch Enemy1's hit collider directly, so the kill does not depend
		// on the flight path.
		Host.Collide(GameObject.Find("Enemy1").GetComponent<RaldaraEnemy>().colliderToHit, GameObject.Find("Grenade(Clone)").collider);
		Host.Wait(9);
		Assert.Contains("1 OF 2\n100", Host.DrawnTexts());
		// One of five throws is spent here; the restart check below expects the count back at 5.
		Assert.Equal(4, engine.getRemainingThrows());

		Host.Click("optionsTxt");
		Host.Wait(1);
		// Only draws of kind button are compared, and they must appear in exactly this order.
		Assert.Equal(new[] { "USE WEAPON", "BARRACKS", "RESTART LEVEL", "RETURN TO MAP", "BACK TO GAME" }, Host.draws.Where(d => d.kind == "button").Select(d => d.text));
		Host.Click("BACK TO GAME");
		Host.Wait(1);
		Assert.DoesNotContain("OPTIONS", Host.DrawnTexts());
		Options("USE WEAPON");
		Assert.Contains("selectTxt", Host.DrawnTexts());
		Host.Click("selectTxt");
		Host.Wait(1);
		Options("BARRACKS");
		Assert.Contains("buyTxt", Host.DrawnTexts());
		Host.Click("returnTxt");
		Host.Wait(1);
		Options("RESTART LEVEL");
		// After restart Enemy1 must belong to a cloned SceneDynamicObjects root, be alive, and no
		// kills may be counted.
		Assert.Equal("SceneDynamicObjects(Clone)", GameObject.Find("Enemy1").transform.root.name);
		Assert.False(GameObject.Find("Enemy1").GetComponent<RaldaraEnemy>().wasKilled());
		Assert.Equal(0, engine.getKilledEnemiesNumber());
		Assert.Equal(5, engine.getRemainingThrows());
		Host.Click(480, 320);
		Host.Wait(5);
		Assert.Contains("0 OF 2\n100", Host.DrawnTexts());

		Host.Click("lorneteTxt");
		Assert.Contains("Now you are in a view mode.\nDrag your finger to watch the battle field", Host.DrawnTexts());
		// When x is 0 each drag runs from 900 to 0 and the camera must end near x 60; when x is
		// 900 the drags run from 0 to 900 and it must end near -10. Each pass is twelve drags plus
		// three seconds of settling, checked to one decimal place.
		foreach (float x in new[] { 0f, 900f }) {
			for (int i = 0; i < 12; i++) {
				Host.MouseDown(900 - x, 320);
				Host.MouseDrag(x, 320);
				Host.MouseUp(x, 320);
				Host.Wait(0.5f);
			}
			Host.Wait(3);
			Assert.Equal(x == 0 ? 60 : -10, camera.position.x, 1);
		}
		// The fingers start 160 px apart and spread to 760 px, which must leave the camera at z
		// -5, checked to a whole unit.
		Host.Touches(Host.Touch(0, 400, 320, TouchPhase.Began), Host.Touch(1, 560, 320, TouchPhase.Began));
		Host.Touches(Host.Touch(0, 100, 320, TouchPhase.Moved), Host.Touch(1, 860, 320, TouchPhase.Moved));
		Host.Wait(3);
		Assert.Equal(-5, camera.position.z, 0);
		// Pinching back from 760 px to 20 px apart must pull the camera to z -20.
		Host.Touches(Host.Touch(0, 100, 320, TouchPhase.Began), Host.Touch(1, 860, 320, TouchPhase.Began));
		Host.Touches(Host.Touch(0, 470, 320, TouchPhase.Moved), Host.Touch(1, 490, 320, TouchPhase.Moved));
		Host.Wait(3);
		Assert.Equal(-20, camera.position.z, 0);

		Options("RETURN TO MAP");
		// The last logged entry must be the load of the allied map level.
		Assert.Equal("load " + Level0.MapLevel[(int)BelongTo.ALIES], Host.log.Last());
	}
}
