/*
 * Checks scene scripts by stepping frames or waiting seconds and sampling transforms. Prop places
 * a bare named object, and each test attaches one script per object. The first test tracks the
 * arrow's z swing and checks the ship, gate, trooper and bomber at fixed frames and after frame
 * 400. The second follows the plane's loop, the camera travelling back and forth, and the intro
 * grenadier throwing exactly once after its timeout.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SceneryTest : Game {
	static Transform Prop(string name, float x, float y, float z) {
		Transform prop = new GameObject(name).transform;
		prop.position = new Vector3(x, y, z);
		return prop;
	}

	[Fact]
	public void ShipArrowGateParatrooperAndBomberMoveAsTheirScriptsSay() {
		Transform ship = null, arrow = null, gate = null, trooper = null, bomber = null;
		Host.Build(() => {
			ship = Prop("Ship", 0, 1, 2);
			ship.gameObject.AddComponent<RaldaraShipScript>().xSpeed = 2;
			arrow = Prop("Arrow", 0, 0, 0);
			arrow.gameObject.AddComponent<MovableArrow>();
			gate = Prop("Gate", 0, 0, 0);
			gate.gameObject.AddComponent<RotateObject>();
			trooper = Prop("Trooper", 10, 0, 0);
			GoAway away = trooper.gameObject.AddComponent<GoAway>();
			away.targetObj = Prop("Plane", 0, 0, 0);
			away.timeout = 2;
			bomber = Prop("Bomber", 20, 3, 0);
			bomber.gameObject.AddComponent<bombScript>().bomb = Prop("Bomb", 0, 3, 0);
		});
		// low and high record the arrow's z range; step is the previous frame's change and last
		// the previous z.
		float low = 0, high = 0, last = 0, step = 0;
		int turns = 0;
		for (int frame = 1; frame <= 400; frame++) {
			Host.Step();
			float z = arrow.position.z;
			// The product is negative only when this change and the previous one have opposite
			// signs. It is zero on the first frame because step starts at 0.
			if ((z - last) * step < 0) turns++;
			low = Math.Min(low, z); high = Math.Max(high, z); step = z - last; last = z;
			// The ship's x has gone from 0 to 2 by frame 20, while y and z are unchanged.
			if (frame == 20) Assert.True(ship.position == new Vector3(2, 1, 2));
			if (frame == 39) {
				Assert.True(trooper.position == new Vector3(10, 0, 0));
				Assert.Equal(0, gate.rotation.eulerAngles.y, 3);
			}
			if (frame == 80) Assert.InRange(gate.rotation.eulerAngles.y, 20, 35);
			if (frame == 100) Assert.Equal(15, Vector3.Distance(bomber.position, new Vector3(0, 3, 0)), 2);
			// The trooper moves away from the plane at the origin along (10,-1,0) normalized: 100
			// units out at frame 219 and 150 at frame 400.
			if (frame == 219) Assert.True(Vector3.Distance(trooper.position, new Vector3(10, -1, 0).normalized * 100) < 0.01f);
		}
		Assert.InRange(high, 4.5f, 5);
		Assert.InRange(low, -5, -4.5f);
		Assert.Equal(7, turns);
		Assert.Equal(43, gate.rotation.eulerAngles.y, 2);
		Assert.True(Vector3.Distance(trooper.position, new Vector3(10, -1, 0).normalized * 150) < 0.01f);
		// The bomber starts 20 from the bomb at (0,3,0) and is 15 away at frame 100. It ends on a
		// circle of radius 10 at 400 × 0.04 = 16 degrees.
		float angle = 400 * 0.04f * Mathf.Deg2Rad;
		Assert.True(Vector3.Distance(bomber.position, new Vector3(10 * Mathf.Cos(angle), 3, 10 * Mathf.Sin(angle))) < 0.01f);
	}

	[Fact]
	public void ThePlaneLoopsAndSendsTheCameraBackAndTheIntroGrenadierThrowsOnce() {
		Transform camera = null, plane = null;
		Host.Build(() => {
			camera = Prop("Main Camera", 40, 5, -20);
			camera.gameObject.AddComponent<Camera>();
			camera.gameObject.AddComponent<GameManagerInstantiate>().prefabGameManager = prefab.transform;
			Level0.Fill(camera.gameObject.AddComponent<RaldaraCameraControl>());
			camera.gameObject.AddComponent<GameEngine>();
			Prop("Player", -40, 0, 0).tag = "Player";
			Prop("SceneDynamicObjects", 0, 0, 0).tag = "SceneDynamicObjects";
			plane = Prop("Airplane", 0, 10, 0);
			plane.gameObject.AddComponent<AirplaneMove>().speed = 10;
			GameObject grenadier = (GameObject)Object.Instantiate(Level0.Shooter("IntroGrenadier", Level0.Weapon("IntroGrenade")));
			grenadier.AddComponent<IntroGrenadier>().timeout = 14;
		});
		Host.Wait(9.2f);
		// With speed 10 from x 0, the plane is at x 92 after 9.2 seconds, while the camera is
		// still near the player at x -40.
		Assert.Equal(92, plane.position.x, 1);
		Assert.True(camera.position.x < -35);
		Host.Wait(3.3f);
		Assert.True(camera.position.x > 25);
		Assert.InRange(plane.position.x, 0, 30);
		Host.Wait(1.4f);
		Assert.True(camera.position.x < 0);
		// No weapon exists before the 14-second timeout, one appears just after it, and there is
		// still only one two seconds later.
		Assert.Empty(Object.FindSceneObjectsOfType(typeof(GenericWeapon)));
		Host.Wait(0.2f);
		Assert.Single(Object.FindSceneObjectsOfType(typeof(GenericWeapon)));
		Host.Wait(2);
		Assert.Single(Object.FindSceneObjectsOfType(typeof(GenericWeapon)));
	}
}
