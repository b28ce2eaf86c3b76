/*
 * Tests the barracks shop reached from the battle options menu. MoreWeapons appends three allied
 * entries with ids 2–4, so the list spans two pages. ClickItem clicks the index-th drawn item
 * background and waits for the screen to settle. The test clicks where BUY lies before anything is
 * picked, checks item descriptions, and spends the only 100 money on grenades. It then confirms
 * the saved WEAPONS string and that a second BUY is dimmed and changes nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BarracksTest : Game {
	// Weapon-shop data beyond the prefab's GRENADE and MEDKIT: a bazooka, a full heal and a liberating item.
	internal static void MoreWeapons(GameManagerScript prefab, int owned) {
		GameObject fieldKit = Level0.WeaponData(3, "FIELD KIT", owned, 80), keys = Level0.WeaponData(4, "KEYS", owned, 300);
		fieldKit.GetComponent<WeaponShopData>().heal = -1;
		keys.GetComponent<WeaponShopData>().heal = -2;
		keys.GetComponent<WeaponShopData>().liberate = true;
		// The new entries get ids 2, 3 and 4 after the prefab's ids 0 and 1, giving the saved
		// string 0:20|1:0|2:0|3:0|4:0.
		prefab.weaponsShopDataAlies = prefab.weaponsShopDataAlies.Concat(new[] { Level0.WeaponData(2, "BAZOOKA", owned, 200), fieldKit, keys }).ToArray();
	}

	internal static void ClickItem(int index) {
		// Normal and active backgrounds both count, so the index follows drawing order; ElementAt
		// throws if fewer items are drawn.
		GuiDraw item = Host.draws.Where(d => d.text == "itemNormalBack" || d.text == "itemActiveBack").ElementAt(index);
		Host.Click(item.rect.x + 10, item.rect.y + 10);
		Host.Wait(2);
	}

	[Fact]
	public void BarracksPagesThroughWeaponsAndBuysShotsWithEnoughMoney() {
		MoreWeapons(prefab, 0);
		BattleLevel.Load(prefab, BelongTo.ALIES);
		Host.Wait(6);
		Host.Click("optionsTxt");
		Host.Wait(1);
		Host.Click("BARRACKS");
		Host.Wait(2);
		Assert.Contains("PAGE 1 OF 2", Host.DrawnTexts());
		GuiDraw back = Host.Drawn("returnTxt");
		// This click comes before any pick, and the money check right after shows it bought
		// nothing.
		Host.Click(back.rect.x + 10, back.rect.y - back.rect.height / 2); // where BUY lies, hidden until an item is picked
		Assert.Contains("MONEY: $100", Host.DrawnTexts());
		ClickItem(1);
		Assert.Contains("MEDKIT\nMEDKIT description", Host.DrawnTexts());
		Assert.Contains("RESTORES 3 HEART", Host.DrawnTexts());
		ClickItem(0);
		Assert.Contains("GRENADE\nGRENADE description", Host.DrawnTexts());
		Assert.Contains("RANGE: 50 POWER: 60", Host.DrawnTexts());
		Assert.Contains("MONEY: $100", Host.DrawnTexts());

		Host.Click("buyTxt");
		Assert.Contains("MONEY: $0", Host.DrawnTexts());
		Assert.Contains("OWNED: 20", Host.DrawnTexts());
		// Every weapon is saved as id:owned, in id order.
		Assert.Equal("0:20|1:0|2:0|3:0|4:0", PlayerPrefs.GetString("WEAPONS_KEYALIES"));
		// BUY is drawn at alpha 0.3 once money runs out, and the next click leaves owned and money
		// unchanged.
		Assert.Equal(0.3f, Host.Drawn("buyTxt").color.a);
		Host.Click("buyTxt");
		Assert.Contains("OWNED: 20", Host.DrawnTexts());
		Assert.Contains("MONEY: $0", Host.DrawnTexts());

		Host.Click("nextButtonTxt");
		Host.Wait(2);
		Assert.Contains("PAGE 2 OF 2", Host.DrawnTexts());
		// On page 2, index 1 is KEYS.
		ClickItem(1);
		Assert.Contains("KEYS\nKEYS description", Host.DrawnTexts());
		Host.Click("returnTxt");
		Host.Wait(2);
		Assert.Contains("optionsTxt", Host.DrawnTexts());
		Assert.DoesNotContain("barracksTitle", Host.DrawnTexts());
	}
}
