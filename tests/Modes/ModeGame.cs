/*
 * Shared scaffolding for the paratrooper-mode tests. Level builds the scene inside Host.Build. It
 * wires a camera carrying the requested control and engine types, a player, a dynamic-objects
 * holder and a paratrooper template from Paratrooper. It also adds a ground collider, kept in the
 * ground field so later collision calls can use it. The setup callback runs last inside the build,
 * so a subclass can adjust control and engine after the defaults are set. Paratroopers finds the
 * live soldiers in the scene, and Swipe fakes a mouse drag and returns the collider of the newest
 * weapon for tests to pass to Host.Collide.
 */
using System;
using System.Linq;
using UnityEngine;

public abstract class ModeGame : Game {
	/// <summary>
	/// Set by Level and null until it has run; tests collide it with a trooper's legs to simulate a
	/// landing.
	/// </summary>
	protected Collider ground;

	/// <summary>
	/// Creates a named object with the given tag and parents it under the parent's transform.
	/// </summary>
	protected static GameObject Child(string name, GameObject parent, string tag = "Untagged") {
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The template is a group holding the soldier and the parachute as siblings. The side goes
	/// both into the prefab name and into fraction, which is what tests filter troopers by.
	/// </summary>
	protected static GameObject Paratrooper(BelongTo side) {
		GameObject group = Host.Prefab("Paratrooper" + side);
		GameObject man = Child("Soldier", group);
		man.AddComponent<Rigidbody>();
		RaldaraParatrooper p = man.AddComponent<RaldaraParatrooper>();
		p.fraction = side;
		p.colliderToHit = man.AddComponent<Collider>();
		p.leftHand = Child("LeftHand", man);
		p.leftHand.AddComponent<FixedJoint>();
		p.rightHand = Child("RightHand", man);
		p.rightHand.AddComponent<FixedJoint>();
		GameObject legs = Child("Legs", man, "BodyPart");
		legs.AddComponent<Rigidbody>();
		legs.AddComponent<Collider>();
		// The legs carry the BodyPart tag and are the only enemy part; a landing is simulated by
		// colliding ground with enemyParts[0].
		p.enemyParts = new[] { legs };
		p.parachute = Child("Parachute", group, "Parachute");
		p.parachute.AddComponent<Rigidbody>();
		p.parachute.AddComponent<Collider>();
		// The parachute points back at the soldier, not at the group that holds both.
		p.parachute.AddComponent<ParachuteScript>().soldier = man;
		return group;
	}

	// The mode's level: Main Camera with the mode's camera control and engine, the GameManager spawner,
	// the player, the dynamic objects, the paratrooper template and the ground.
	protected T Level<T, E>(Action<T, E> setup) where T : RaldaraCameraParatroopers, new() where E : GameEngineParatroopers, new() {
		// Captured by the build callback so that the control it creates can be returned to the
		// caller.
		T control = null;
		Host.Build(() => {
			GameObject camera = new GameObject("Main Camera");
			camera.transform.position = new Vector3(0, 5, -20);
			camera.AddComponent<Camera>();
			camera.AddComponent<GameManagerInstantiate>().prefabGameManager = prefab.transform;
			E engine = camera.AddComponent<E>();
			engine.enemiesToKill = -1;
			engine.maxFailedNumber = 2;
			control = Level0.Fill(camera.AddComponent<T>());
			control.levelId = 3;
			control.levelTitle = "AIRBORNE";
			control.levelEndMode = EndLevelMode.AIRBORNE;
			control.moveMinX = -10;
			control.moveMaxX = 30;
			control.paratrooperPrefab = Paratrooper(BelongTo.ALIES);
			new GameObject("Soldier") { tag = "Player" }.transform.position = new Vector3(-5, 0, 0);
			new GameObject("DynamicObjects") { tag = "SceneDynamicObjects" };
			control.firstParatrooper = new GameObject("FirstParatrooper");
			control.firstParatrooper.transform.position = new Vector3(0, 30, 2);
			ground = new GameObject("Ground").AddComponent<Collider>();
			ground.gameObject.AddComponent<ParatrooperGroundCollider>();
			// setup runs after every default above, so any value it assigns overrides them.
			setup(control, engine);
		});
		return control;
	}

	protected static RaldaraParatrooper[] Paratroopers() {
		return (RaldaraParatrooper[])UnityEngine.Object.FindSceneObjectsOfType(typeof(RaldaraParatrooper));
	}

	/// <summary>
	/// The drag moves 60 pixels left and from y 400 to 300. With the default x of 300 it starts
	/// left of 480, and with 700 it starts right of it; the two-player test relies on this to aim
	/// at each half of the screen.
	/// </summary>
	protected static Collider Swipe(float x = 300) {
		Host.MouseDown(x, 400);
		Host.MouseDrag(x - 60, 300);
		Host.MouseUp(x - 60, 300);
		// Last() throws if the swipe created no Weapon-tagged object.
		return GameObject.FindGameObjectsWithTag("Weapon").Last().collider;
	}
}
