/*
 * Tests the campaign map on a scene built in code: France with battles 0 to 2 and Norway with
 * battle 3. Each country has a guns plane, a camera view point and per-battle flags. The
 * constructor swaps the level loader so that loading the map index runs BuildMap. It then starts
 * the menu, picks the allied side and calls setLevelCompleted(0, 2) before any test body runs.
 * Tests open the map, click countries and flags at screen points taken from the main camera, and
 * check tints, camera moves, flag drops, escape handling and which countries unlock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTest : Game {
	/// <summary>
	/// The allied map level index, which is also the index the loader below watches for.
	/// </summary>
	static readonly int Map = Level0.MapLevel[(int)BelongTo.ALIES];
	/// <summary>
	/// BuildMap reassigns these on every map load, so they always point at the latest build.
	/// </summary>
	MapCountry france, norway;

	public MapTest() {
		// Index MainMenu builds level 0, index Map builds the scene below, and any other index
		// stays empty.
		Host.levelLoader = level => { if (level == Level0.MainMenu) Level0.Build(prefab); else if (level == Map) BuildMap(); };
		StartGame();
		Manager.setCurrentFraction(BelongTo.ALIES);
		Manager.setLevelCompleted(0, 2);
	}

	// The map level: camera with the menu, countries with guns planes and battles, a flag prefab.
	void BuildMap() {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		MainMapMenu menu = Level0.Fill(camera.AddComponent<MainMapMenu>());
		menu.overviewPosition = new GameObject("Overview").transform;
		// The camera and the overview marker share (0,0,-10), so the camera starts exactly at the
		// overview the tests compare against.
		camera.transform.position = menu.overviewPosition.position = new Vector3(0, 0, -10);
		// The flag prefab holds a child named Flag, tagged BattleObject, with a half-unit
		// collider; tests click that child to pick a battle.
		GameObject flag = Host.Prefab("FlagPrefab"), bone = new GameObject("Flag") { tag = "BattleObject" };
		bone.transform.parent = flag.transform;
		bone.AddComponent<Renderer>();
		bone.AddComponent<Collider>().size = Vector3.one * 0.5f;
		france = Country(0, "FRANCE", -3, flag, 0, 1, 2);
		norway = Country(1, "NORWAY", 3, flag, 3);
	}

	/// <summary>
	/// Battles sit at x + b % 3 - 1 on z 9. France's battles 0, 1 and 2 land at -4, -3 and -2, and
	/// Norway's battle 3 at 3 + 0 - 1 = 2. Each gets a marker five units above as initialPosition,
	/// plus four allied and four axis materials.
	/// </summary>
	static MapCountry Country(int id, string name, float x, GameObject flagPrefab, params int[] battles) {
		GameObject go = new GameObject(name) { tag = "MapObject" };
		go.transform.position = new Vector3(x, 0, 10);
		go.AddComponent<Renderer>().material = new Material(new Shader());
		go.AddComponent<Collider>().size = new Vector3(4, 4, 0.2f);
		GameObject guns = new GameObject("GunsPlane");
		guns.transform.parent = go.transform;
		guns.AddComponent<Renderer>().material = new Material(new Shader());
		MapCountry country = go.AddComponent<MapCountry>();
		country.id = id;
		country.countryName = name;
		country.destCameraLocation = new GameObject("View").transform;
		country.destCameraLocation.position = new Vector3(x, 0, 2);
		country.battlesObject = battles.Select(b => {
			MapBattle battle = new GameObject("Battle").AddComponent<MapBattle>();
			battle.battleId = b;
			battle.flag = new GameObject("flag");
			battle.transform.position = battle.flag.transform.position = new Vector3(x + b % 3 - 1, 0, 9);
			battle.initialPosition = new GameObject("Top").transform;
			battle.initialPosition.position = battle.transform.position + Vector3.up * 5;
			battle.flagPrefab = flagPrefab;
			battle.aliedFlagMaterials = Materials("allied");
			battle.axisFlagMaterials = Materials("axis");
			return battle.gameObject;
		}).ToArray();
		return country;
	}

	static Material[] Materials(string side) {
		// Materials are named side plus 0 to 3, so a test can tell which one a flag received by
		// its name.
		return Enumerable.Range(0, 4).Select(i => new Material(new Shader()) { name = side + i }).ToArray();
	}

	/// <summary>
	/// Loads the map and waits ten seconds so camera moves and flag drops have finished.
	/// </summary>
	static void Open() { Host.LoadLevel(Map); Host.Wait(10); }
	static void ClickOn(Component c) {
		// WorldToScreenPoint gives y from the bottom while clicks use y from the top, hence the
		// flip against Screen.height.
		Vector3 s = Camera.main.WorldToScreenPoint(c.transform.position);
		Host.Click(s.x, Screen.height - s.y);
	}
	static GameObject Flag(MapCountry c, int i) { return c.battlesObject[i].GetComponent<MapBattle>().flag; }
	static float CameraTo(Component c) { return Vector3.Distance(Camera.main.transform.position, c.transform.position); }

	[Fact]
	public void CountriesAreTintedByTheShareOfBattlesHeldAndLockedOnesAreInactive() {
		Host.LoadLevel(Map);
		Host.Step();
		// With one of France's three battles held, its tint sits a third of the way from red to
		// blue; Norway holds none, stays red and is inactive.
		Assert.Equal(Color.Lerp(Color.red, Color.blue, 1f / 3), france.renderer.material.color);
		Assert.Equal(Color.red, norway.renderer.material.color);
		Assert.True(france.isActive() && france.transform.Find("GunsPlane").gameObject.active);
		Assert.False(norway.isActive() || norway.transform.Find("GunsPlane").gameObject.active);
	}

	[Fact]
	public void ClickingAnActiveCountryZoomsInAndDropsItsFlagsOneAfterAnother() {
		Open();
		Vector3 overview = Camera.main.transform.position;
		// A click on inactive Norway leaves the camera at the overview and no country selected (id
		// -1).
		ClickOn(norway);
		Host.Wait(1);
		Assert.True(Vector3.Distance(overview, Camera.main.transform.position) < 0.01f);
		Assert.Equal(-1, Manager.getCurrentCountryId());

		ClickOn(france);
		// Flags spawn one after another: right after the click only the first one exists.
		Assert.True(Flag(france, 0) != null && Flag(france, 1) == null);
		Host.Step();
		// One step later the first flag is still above y 4, near its marker five units up.
		Assert.True(Flag(france, 0).transform.position.y > 4);
		Assert.Contains("FRANCE\nPress one of the flags", Host.DrawnTexts());
		// Battle 0 must get the allied material with index 2 and battle 1 the axis material with
		// index 0, compared by name.
		Assert.Equal("allied2", Flag(france, 0).transform.Find("Flag").renderer.material.name);
		Assert.Equal("axis0", Flag(france, 1).transform.Find("Flag").renderer.material.name);
		Host.Wait(10);
		// After ten seconds the camera is at France's view point, flag 1 has landed on its battle,
		// and battle 2 still has no flag.
		Assert.True(CameraTo(france.destCameraLocation) < 0.01f);
		Assert.Equal(france.battlesObject[1].transform.position, Flag(france, 1).transform.position);
		Assert.True(Flag(france, 2) == null);
	}

	[Fact]
	public void ClickingAFlagLoadsThatBattle() {
		Open();
		ClickOn(france);
		Host.Wait(10);
		ClickOn(Flag(france, 1).transform.Find("Flag"));
		// Clicking battle 1's flag must log a load of FirstGameLevel[1] + 1.
		Assert.Contains("load " + (Level0.FirstGameLevel[1] + 1), Host.log);
	}

	[Fact]
	public void ViewOrEscapeGoesBackToTheOverviewThenEscapeOrOptionsToTheMenu() {
		Open();
		Vector3 overview = Camera.main.transform.position;
		ClickOn(france);
		Host.Wait(10);
		// The view button returns the camera to the overview, clears the selected country and
		// removes the flags.
		Host.Click("lorneteTxt");
		Host.Wait(10);
		Assert.Equal(-1, Manager.getCurrentCountryId());
		Assert.True(Flag(france, 0) == null);
		Assert.True(Vector3.Distance(overview, Camera.main.transform.position) < 0.01f);

		ClickOn(france);
		// The first escape only leaves the country; the second escape loads level 0.
		Host.Key(KeyCode.Escape);
		Assert.Equal(-1, Manager.getCurrentCountryId());
		Assert.DoesNotContain("load 0", Host.log);
		Host.Key(KeyCode.Escape);
		Assert.Contains("load 0", Host.log);

		Open();
		Host.Click("optionsTxt");
		// On a freshly opened map the options button also loads level 0, making two such loads in
		// the log.
		Assert.Equal(2, Host.log.Count(l => l == "load 0"));
	}

	[Fact]
	public void ComingBackFromABattleReopensTheCountry() {
		Open();
		ClickOn(france);
		Host.Wait(10);
		ClickOn(Flag(france, 1).transform.Find("Flag"));
		// With previous battle id 1 set, reloading the map must reopen France and land flag 1 on
		// its battle again.
		Manager.setPrevBattleId(1);
		Host.LoadLevel(Map);
		Host.Wait(1);
		Assert.Contains("FRANCE\nPress one of the flags", Host.DrawnTexts());
		Host.Wait(10);
		Assert.True(CameraTo(france.destCameraLocation) < 0.01f);
		Assert.Equal(france.battlesObject[1].transform.position, Flag(france, 1).transform.position);
	}

	[Fact]
	public void WithTheNextCountryOpenOnlyItsLastBattleLeavesTheMapInOverview() {
		// Completing battles 1 to 5 opens the next country. Returning from France's last battle
		// (2) then leaves the overview without flags, while returning from battle 1 reopens
		// France.
		for (int id = 1; id < 6; id++) Manager.setLevelCompleted(id, 1);
		Open();
		ClickOn(france);
		Manager.setPrevBattleId(2);
		Open();
		Assert.True(Flag(france, 0) == null && CameraTo(france.destCameraLocation) > 1);
		Manager.setPrevBattleId(1);
		Open();
		Assert.True(Flag(france, 0) != null && CameraTo(france.destCameraLocation) < 0.01f);
	}

	[Fact]
	public void ACountryOpensOnceThePlayersSideHoldsTheBattlesItsSidesRowNeeds() {
		// On the allied side battles 1 to 4 do not open country 1, adding battle 5 does, and
		// country 2 stays closed. On the axis side battles 0 to 6 open country 2 but not country
		// 3.
		Assert.Equal(10, Manager.getCountriesNumber());
		for (int id = 1; id < 5; id++) Manager.setLevelCompleted(id, 1);
		Assert.False(Manager.isCountryActive(1));
		Manager.setLevelCompleted(5, 1);
		Assert.True(Manager.isCountryActive(1) && !Manager.isCountryActive(2));
		Manager.setCurrentFraction(BelongTo.AXIS);
		for (int id = 0; id < 7; id++) Manager.setLevelCompleted(id, 1);
		Assert.True(Manager.isCountryActive(2) && !Manager.isCountryActive(3));
	}
}
