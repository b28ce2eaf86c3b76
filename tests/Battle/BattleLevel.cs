/*
 * The engine's part for a campaign battle level, which is not written: the Main Camera with the camera
 * control, the game engine and the GameManager spawner, the player's place (tag Player), and under
 * SceneDynamicObjects two enemies, a prisoner of the player's side, a wall and a car; the same content
 * is the prefab that a restart re-creates. Tests reuse it.
 */
using System;
using System.Linq;
using UnityEngine;

public static class BattleLevel {
	public const int EnemiesToKill = 2;
	public static readonly int[] ShotsForMedals = { 1, 2, 3 }, PointsForMedals = { 300, 200, 100 };

	public static int Scene(BelongTo side, int battleId = 0) { return Level0.FirstGameLevel[(int)side] + battleId; }

	// Level 0 as the example builds it and battles from each side's first game level on; other levels empty.
	public static Action<int> Loader(GameManagerScript gameManagerPrefab) {
		return level => {
			if (level == Level0.MainMenu) Level0.Build(gameManagerPrefab);
			else if (level >= Level0.FirstGameLevel[(int)BelongTo.ALIES]) Build(gameManagerPrefab, BelongTo.ALIES, level - Level0.FirstGameLevel[(int)BelongTo.ALIES]);
			else if (level >= Level0.FirstGameLevel[(int)BelongTo.AXIS]) Build(gameManagerPrefab, BelongTo.AXIS, level - Level0.FirstGameLevel[(int)BelongTo.AXIS]);
		};
	}

	// Sets the loader and loads the side's battle as the map does, then runs its first frame. A GameManager
	// spawned here (none kept from an earlier level) starts on that side. Shooter prefabs without a camera
	// place (the example's) get the camera control's own default one.
	public static RaldaraCameraControl Load(GameManagerScript gameManagerPrefab, BelongTo side, int battleId = 0) {
		foreach (GameObject shooter in gameManagerPrefab.possibleShooters.Concat(gameManagerPrefab.possibleShootersAxis))
			if (shooter.GetComponent<Shooter>().cameraLocationDelta == Vector3.zero) shooter.GetComponent<Shooter>().cameraLocationDelta = new Vector3(5, 2, -10);
		if (GameObject.Find("GameManager") == null) gameManagerPrefab.currentFraction = side;
		Host.levelLoader = Loader(gameManagerPrefab);
		Host.LoadLevel(Scene(side, battleId));
		Host.Step();
		return Camera.main.GetComponent<RaldaraCameraControl>();
	}

	// The level's objects, to be called inside Host.Build (the loader is).
	public static void Build(GameManagerScript gameManagerPrefab, BelongTo side, int battleId) {
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(15, 4, -25);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<GameManagerInstantiate>().prefabGameManager = gameManagerPrefab.transform;
		RaldaraCameraControl control = Level0.Fill(camera.AddComponent<RaldaraCameraControl>());
		control.levelTitle = "BATTLE " + (battleId + 1);
		control.date = "1944";
		control.levelId = battleId;
		control.moveMinX = -10; control.moveMaxX = 60; control.moveMinY = 0; control.moveMaxY = 10;
		control.victorySound = new AudioClip { name = "victory" };
		GameEngine engine = camera.AddComponent<GameEngine>();
		engine.enemiesToKill = EnemiesToKill;
		engine.shootsForMedals = ShotsForMedals;
		engine.pointsForMedals = PointsForMedals;
		engine.levelDynamicObjects = Host.Prefab("SceneDynamicObjects");
		Contents(engine.levelDynamicObjects, side);

		new GameObject("Player") { tag = "Player" };
		Contents(new GameObject("SceneDynamicObjects"), side);
	}

	static void Contents(GameObject root, BelongTo side) {
		root.tag = "SceneDynamicObjects";
		BelongTo enemySide = side == BelongTo.ALIES ? BelongTo.AXIS : BelongTo.ALIES;
		Soldier(root, "Enemy1", 20, enemySide);
		Soldier(root, "Enemy2", 26, enemySide);
		Soldier(root, "Prisoner", 23, side);

		GameObject wall = Part(root, "BrickWall", new Vector3(12, 1, 0));
		wall.AddComponent<Rigidbody>().isKinematic = true;
		DestroyableWallScript wallScript = wall.AddComponent<DestroyableWallScript>();
		Part(wall, "Wall", new Vector3(12, 1, 0)).AddComponent<Collider>().size = new Vector3(1, 4, 4);
		wallScript.destroyedPrefab = Host.Prefab("WallFragments");
		for (int i = 0; i < 2; i++) {
			GameObject fragment = Part(wallScript.destroyedPrefab, "Fragment" + i, new Vector3(0, i * 2 - 1, 0));
			fragment.AddComponent<Rigidbody>();
			fragment.AddComponent<Collider>();
		}

		GameObject car = Part(root, "Car", new Vector3(16, 0, 0));
		Rigidbody carBody = car.AddComponent<Rigidbody>();
		carBody.isKinematic = true;
		carBody.mass = 1000;
		DestroyableCar carScript = car.AddComponent<DestroyableCar>();
		carScript.karoseria = Part(car, "Body", new Vector3(16, 1, 0));
		carScript.karoseria.AddComponent<Collider>().size = new Vector3(4, 1.5f, 2);
		carScript.wheels = new[] { Part(car, "Wheel1", new Vector3(14.5f, 0, 0)), Part(car, "Wheel2", new Vector3(17.5f, 0, 0)) };
	}

	static GameObject Part(GameObject parent, string name, Vector3 position) {
		GameObject part = new GameObject(name);
		part.transform.parent = parent.transform;
		part.transform.position = position;
		return part;
	}

	static void Soldier(GameObject root, string name, float x, BelongTo fraction) {
		GameObject soldier = Part(root, name, new Vector3(x, 0, 0));
		soldier.tag = "Enemy";
		soldier.AddComponent<Rigidbody>();
		RaldaraEnemy enemy = soldier.AddComponent<RaldaraEnemy>();
		enemy.fraction = fraction;
		enemy.pointsValue = 100;
		enemy.colliderToStand = soldier.AddComponent<Collider>();
		enemy.colliderToHit = Part(soldier, "Head", new Vector3(x, 1.7f, 0)).AddComponent<Collider>();
		enemy.colliderToHit.size = new Vector3(0.4f, 0.4f, 0.4f);
		GameObject body = Part(soldier, "s1_body", new Vector3(x, 1, 0));
		body.AddComponent<Rigidbody>();
		body.AddComponent<Collider>();
		enemy.enemyParts = new[] { body };
	}
}
