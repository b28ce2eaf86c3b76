/*
 * Tests the weapon selection screen opened from the battle's options menu or its ammo icon.
 * OpenSelectWeapon walks through the menus, and Select picks an item with BarracksTest.ClickItem
 * and confirms it. One test arms a bazooka through a shooter matched by id, another uses up the
 * field kit and keys items, and the last buys a medkit through an empty slot's link to the
 * barracks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectWeaponTest : Game {
	static void OpenSelectWeapon() {
		Host.Click("optionsTxt");
		Host.Wait(1);
		Host.Click("USE WEAPON");
		Host.Wait(2);
	}

	static void Select(int item) {
		BarracksTest.ClickItem(item);
		Host.Click("selectTxt");
		Host.Wait(2);
	}

	[Fact]
	public void OnlyOwnedWeaponsAreListedAndSelectingOneArmsThePlayerWithIt() {
		BarracksTest.MoreWeapons(prefab, 1);
		WeaponShopData bazooka = prefab.weaponsShopDataAlies[2].GetComponent<WeaponShopData>();
		// shooterId 1 matches the added Bazookaman's Shooter id, so selecting the bazooka makes
		// the next throw a Rocket clone.
		bazooka.shooterId = 1;
		bazooka.ammoTexture = Level0.Blank("bazookaAmmo");
		GameObject bazookaman = Level0.Shooter("Bazookaman", Level0.Weapon("Rocket"));
		bazookaman.GetComponent<Shooter>().id = 1;
		prefab.possibleShooters = prefab.possibleShooters.Concat(new[] { bazookaman }).ToArray();
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Host.Wait(6);
		Host.Click("ammoTexture");
		Host.Wait(2);
		Assert.Equal(10, Manager.getCurrentWeapon().getOwnedNumber());
		Assert.Contains("PAGE 1 OF 2", Host.DrawnTexts());
		// Page 1 lists the current weapon with 10 owned and two added items with 1 each.
		Assert.Equal(new[] { "OWNED: 10", "OWNED: 1", "OWNED: 1" }, Host.DrawnTexts().Where(t => t.StartsWith("OWNED")));

		Select(1);
		Assert.Equal("BAZOOKA", Manager.getCurrentWeapon().weaponName);
		Assert.Contains("bazookaAmmo", Host.DrawnTexts());
		Assert.Contains("1", Host.DrawnTexts());
		Assert.Equal("Rocket(Clone)", LevelEndedTest.Throw());
	}

	[Fact]
	public void ItemsRestoreThrowsOrFreeYourPrisonersAndAreUsedUp() {
		BarracksTest.MoreWeapons(prefab, 1);
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Host.Wait(6);
		LevelEndedTest.Throw();
		// One throw narrows the throws bar from 128 to 102 pixels; the item picked next restores
		// the full 128.
		Assert.Equal(102, (int)Host.Drawn("remainingThrowsTexture").rect.width);
		OpenSelectWeapon();
		BarracksTest.ClickItem(2);
		Assert.Contains("RESTORES TOTAL ENERGY", Host.DrawnTexts());
		Host.Click("selectTxt");
		Host.Wait(2);
		Assert.Equal(128, (int)Host.Drawn("remainingThrowsTexture").rect.width);

		OpenSelectWeapon();
		// With the used item gone the list fits on one page, and index 2 is now the item that
		// liberates prisoners.
		Assert.Contains("PAGE 1 OF 1", Host.DrawnTexts());
		BarracksTest.ClickItem(2);
		Assert.Contains("LIBERATES ALL PRISONERS", Host.DrawnTexts());
		Host.Click("selectTxt");
		Host.Wait(1);
		Assert.Null(GameObject.Find("Prisoner"));
		Assert.Contains("prisonersFreeImage1", Host.DrawnTexts());
		// Weapon 4 drops to 0 owned once used; the freed-prisoner image disappears within the
		// following three seconds.
		Assert.Equal(0, Manager.getWeaponById(4).getOwnedNumber());
		Host.Wait(3);
		Assert.DoesNotContain("prisonersFreeImage1", Host.DrawnTexts());
	}

	[Fact]
	public void AnEmptySlotOpensTheBarracksAndWhatIsBoughtThereCanBeSelected() {
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Host.Wait(6);
		OpenSelectWeapon();
		// With nothing extra owned, two slots show the barracks hint.
		Assert.Equal(2, Host.DrawnTexts().Count(t => t == "Get more weapons in barracks"));
		// The first click on an empty slot opens the barracks, and the second picks item 1 there,
		// bought next.
		BarracksTest.ClickItem(1);
		BarracksTest.ClickItem(1);
		Host.Click("buyTxt");
		Host.Click("returnTxt");
		Host.Wait(2);
		Assert.Contains("optionsTxt", Host.DrawnTexts());
		OpenSelectWeapon();
		Assert.Equal(new[] { "OWNED: 10", "OWNED: 10" }, Host.DrawnTexts().Where(t => t.StartsWith("OWNED")));
		Assert.Contains("CURE: 3", Host.DrawnTexts());
	}
}
