/*
 * The engine's part for level 0, which is not written: the objects that the scene would hold, with
 * blank placeholder textures named after their fields, and the GameManager prefab as the scene
 * would fill it. Tests reuse it.
 */
using System.Reflection;
using UnityEngine;

public static class Level0 {
	/// <summary>
	/// Level ids that GameManagerPrefab copies into the manager; Program's level loader rebuilds
	/// this level only when MainMenu (0) is loaded.
	/// </summary>
	public const int MainMenu = 0, AirborneLevel = 3, AirborneMultiplayerLevel = 4, AirstrikeLevel = 5;
	public static readonly int[] MapLevel = { 1, 2 };        // indexed by BelongTo: AXIS, ALIES
	/// <summary>
	/// Both arrays are handed to the manager by reference, so changing an element later also
	/// changes the manager's values.
	/// </summary>
	public static readonly int[] FirstGameLevel = { 10, 20 };

	/// <summary>
	/// GUI.DrawTexture records the texture's name, so a blank named after its field lets a test
	/// find that field's draw by text.
	/// </summary>
	public static Texture2D Blank(string name) { return new Texture2D(128, 64) { name = name }; }

	// A prefab holding a MultiResSkin with two blank GUISkins.
	public static MultiResSkin Skin() {
		// Host.Prefab keeps the object outside the level, so it is never found, updated or awoken.
		MultiResSkin skin = Host.Prefab("Skin").AddComponent<MultiResSkin>();
		skin.lowResSkin = new GUISkin { name = "lowRes" };
		skin.hiResSkin = new GUISkin { name = "hiRes" };
		return skin;
	}

	// Fills every empty public texture (arrays get three) and skin field of the component, as the scene would.
	public static T Fill<T>(T component) where T : Component {
		// One skin is made lazily per Fill call and shared by every empty MultiResSkin field; none
		// is made if there is no such field.
		MultiResSkin skin = null;
		// GetFields() without flags returns public fields only, so private fields are left unset.
		foreach (FieldInfo f in component.GetType().GetFields()) {
			// Fields already set are kept, so values assigned before Fill survive and a second
			// Fill adds nothing; value-type fields are never null and are skipped.
			if (f.GetValue(component) != null) continue;
			if (typeof(Texture).IsAssignableFrom(f.FieldType)) f.SetValue(component, Blank(f.Name));
			else if (f.FieldType == typeof(Texture[]) || f.FieldType == typeof(Texture2D[]))
				f.SetValue(component, f.FieldType == typeof(Texture[]) ? new Texture[] { Blank(f.Name + 0), Blank(f.Name + 1), Blank(f.Name + 2) }
					: new Texture2D[] { Blank(f.Name + 0), Blank(f.Name + 1), Blank(f.Name + 2) });
			else if (f.FieldType == typeof(MultiResSkin)) f.SetValue(component, skin = skin ?? Skin());
		}
		return component;
	}

	public static GameObject Weapon(string name) {
		// A prefab tagged Weapon with a 0.3-unit collider, a "Model" child and a trigger child
		// carrying ExplosionColliderScript; its explosion is another prefab with a particle
		// emitter.
		GameObject weapon = Host.Prefab(name);
		weapon.tag = "Weapon";
		weapon.AddComponent<Rigidbody>();
		weapon.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		GenericWeapon script = weapon.AddComponent<GenericWeapon>();
		weapon.AddComponent<DestroyOnCollision>();
		new GameObject("Model").transform.parent = weapon.transform;
		GameObject blast = new GameObject("Collider");
		blast.transform.parent = weapon.transform;
		blast.AddComponent<Collider>().isTrigger = true;
		blast.AddComponent<ExplosionColliderScript>();
		script.explosionPrefab = Host.Prefab(name + "Explosion");
		script.explosionPrefab.AddComponent<ParticleEmitter>();
		return weapon;
	}

	public static GameObject Shooter(string name, GameObject weapon) {
		GameObject soldier = Host.Prefab(name);
		RaldaraGrenadeThrow shooter = soldier.AddComponent<RaldaraGrenadeThrow>();
		// Animation.Play sends each listed event to the object, so playing the soldier's animation
		// delivers throwGrenadeAnimationEvent as the clip would.
		soldier.AddComponent<Animation>().clipEvents.Add("throwGrenadeAnimationEvent");
		soldier.AddComponent<Collider>();
		shooter.grenadePrefab = weapon;
		shooter.grenadeSpawnPoint = new GameObject("SpawnPoint");
		shooter.grenadeSpawnPoint.transform.parent = soldier.transform;
		// The spawn point sits 0.5 to the side and 1.5 up in the soldier's local space.
		shooter.grenadeSpawnPoint.transform.localPosition = new Vector3(0.5f, 1.5f, 0);
		return soldier;
	}

	public static GameObject ThrowControl(string name) {
		GameObject control = Host.Prefab(name);
		Fill(control.AddComponent<ThrowControlTouchAnchored>());
		return control;
	}

	public static GameObject WeaponData(int id, string weaponName, int owned, float price) {
		// Fill runs first so the shop entry's textures exist; the fields below then overwrite any
		// defaults, with the same range 50 and power 60 for every entry.
		WeaponShopData data = Fill(Host.Prefab(weaponName).AddComponent<WeaponShopData>());
		data.id = id;
		data.weaponName = weaponName;
		data.weaponDescription = weaponName + " description";
		data.startOwnedNumber = owned;
		data.price = price;
		data.range = 50;
		data.power = 60;
		return data.gameObject;
	}

	public static GameObject Renderer<T>() where T : GUIComplexScreen, new() {
		// The object is named after the renderer type, for example "BarracksRenderer".
		GameObject screen = Host.Prefab(typeof(T).Name);
		Fill(screen.AddComponent<T>());
		return screen;
	}

	public static GameManagerScript GameManagerPrefab() {
		GameObject prefab = Host.Prefab("GameManager");
		prefab.AddComponent<AudioSource>();
		GameManagerScript gm = Fill(prefab.AddComponent<GameManagerScript>());
		gm.mainMenuLevelId = MainMenu;
		gm.mapLevelId = MapLevel;
		gm.firstGameLevel = FirstGameLevel;
		gm.airborneSinglePlayerGameLevel = AirborneLevel;
		gm.airborneMultiplayerPlayerGameLevel = AirborneMultiplayerLevel;
		gm.airstrikeSinglePlayerGameLevel = AirstrikeLevel;
		gm.possibleShooters = new[] { Shooter("AlliedGrenadier", Weapon("Grenade")) };
		gm.possibleShootersAxis = new[] { Shooter("AxisGrenadier", Weapon("Stielhandgranate")) };
		gm.throwControls = new[] { ThrowControl("AlliedThrowControl") };
		gm.throwControlsAxis = new[] { ThrowControl("AxisThrowControl") };
		// The allied shop has two entries and the axis shop one; both grenade entries start with
		// 10 owned at price 100.
		gm.weaponsShopDataAlies = new[] { WeaponData(0, "GRENADE", 10, 100), WeaponData(1, "MEDKIT", 0, 50) };
		gm.weaponsShopDataAxis = new[] { WeaponData(0, "GRANATE", 10, 100) };
		// Index 1 is the allied MEDKIT entry, the only one that heals.
		gm.weaponsShopDataAlies[1].GetComponent<WeaponShopData>().heal = 3;
		gm.endLevelOptionsRenderer = Renderer<LevelEndedRenderer>();
		gm.barracksRenderer = Renderer<BarracksRenderer>();
		gm.selectWeaponRenderer = Renderer<SelectWeaponRenderer>();
		// Only the main menu gets a music entry.
		LevelMusic music = Host.Prefab("MenuMusic").AddComponent<LevelMusic>();
		music.levelId = MainMenu;
		music.clip = new AudioClip { name = "menuMusic" };
		gm.levelMusics = new[] { music };
		return gm;
	}

	// Level 0 as the scene holds it: the Main Camera with the menu and the GameManager spawner.
	public static MainMenu Build(GameManagerScript gameManagerPrefab) {
		MainMenu menu = null;
		// Host.Build runs Awake only after this lambda returns, so MainMenu and
		// GameManagerInstantiate are filled and linked to the prefab before either wakes; menu is
		// set inside the lambda before Build returns.
		Host.Build(() => {
			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			menu = Fill(camera.AddComponent<MainMenu>());
			camera.AddComponent<GameManagerInstantiate>().prefabGameManager = gameManagerPrefab.transform;
		});
		return menu;
	}
}
