/*
 * Covers progress kept in PlayerPrefs. The first test saves money, points, a battle result, a
 * bought grenade and a best result, then resets the host and rebuilds the manager. It continues
 * the allied campaign and checks that each value is read back. RunExample runs Program.Main with
 * scripted console input, and two runs show the sound setting surviving a restart. SavedRulesTest
 * checks the stored battle string and that clearing one side or hitting corrupt entries leaves the
 * other data readable.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SavedProgressTest : Game {
	[Fact]
	public void MoneyPointsBattlesWeaponsAndBestResultSurviveARestart() {
		StartGame();
		OpenCampaign();
		Host.Click("newGameButton");
		// Battle 0 is completed with 2 medals; after reload, battle 1 reports AXIS and battle 2
		// NOT_ACTIVE.
		Manager.setLevelCompleted(0, 2);
		Manager.increasePoints(250);
		Manager.persistPoints();
		Manager.increaseMoney(250);
		WeaponShopData grenade = Manager.getWeaponById(0);
		Manager.decreaseMoney(grenade.price);
		grenade.addOwnedUnits();
		Manager.storeWeaponsData();
		Manager.setStoredBestResultForLevel(0, 42);

		Host.Reset();
		Level0.Build(Level0.GameManagerPrefab());
		Host.Wait(2);
		// OpenCampaign returns the drawn continue buttons; index 0 is the allied one, clicked 5
		// pixels inside its corner.
		GuiDraw alliedContinue = OpenCampaign()[0];
		Host.Click(alliedContinue.rect.x + 5, alliedContinue.rect.y + 5);
		Assert.Equal(BelongTo.ALIES, Manager.getCurrentFraction());
		Assert.Equal(250f, Manager.getCurrenMoney());
		Assert.Equal(250f, Manager.getTotalPoints());
		Assert.Equal(BelongTo.ALIES, Manager.getBelongToForBattle(0));
		Assert.Equal(2, Manager.getMedalsToForBattle(0));
		Assert.Equal(BelongTo.AXIS, Manager.getBelongToForBattle(1));
		Assert.Equal(BelongTo.NOT_ACTIVE, Manager.getBelongToForBattle(2));
		// A single addOwnedUnits call leaves 20 grenades owned.
		Assert.Equal(20, Manager.getWeaponById(0).getOwnedNumber());
		Assert.Equal(42, Manager.getStoredBestResultForLevel(0));
	}

	/// <summary>
	/// Clears the captured output first so the returned text holds only this run, and feeds console
	/// commands ending with quit.
	/// </summary>
	string RunExample(string input) {
		printed.GetStringBuilder().Clear();
		Console.SetIn(new StringReader(input));
		Program.Main();
		return printed.ToString();
	}

	[Fact]
	public void TheExampleStartedAgainStillHasTheSoundOff() {
		// optionsButton is drawn at (235, 528, 186 x 93), then the SOUND button at (120, 256, 720 x 115)
		string first = RunExample("click 328 574\nclick 480 313\nquit\n");
		Assert.Contains("button \"TURN ON THE SOUND\"", first);
		// The second run only opens the options screen, where the label still offers to turn the
		// sound on.
		string second = RunExample("click 328 574\nquit\n");
		Assert.Contains("button \"TURN ON THE SOUND\"", second);
		Assert.DoesNotContain("TURN OFF THE SOUND", second);
		Assert.DoesNotContain("error", first + second);
	}
}

public class SavedRulesTest : Game {
	[Fact]
	public void ReplaysKeepTheBestMedalsAndWonBattlesAndTheLastBattleUnlocksNothing() {
		StartGame();
		Manager.setCurrentFraction(BelongTo.ALIES);
		Manager.clearStoredData(BelongTo.ALIES);
		// Battle 0 is replayed with 3 medals and then 1; the stored entry keeps 3. Entries are
		// joined by "|", and completing battle 2 adds no entry for battle 3.
		Manager.setLevelCompleted(0, 3);
		Manager.setLevelCompleted(1, 1);
		Manager.setLevelCompleted(0, 1);
		Manager.setLevelCompleted(2, 2);
		Assert.Equal("0:1:3|1:1:1|2:1:2", PlayerPrefs.GetString("LEVELS_DATA_KEYALIES"));
	}

	[Fact]
	public void ANewGameKeepsTheOtherSideAndTheRecordsAndBrokenEntriesAreSkipped() {
		PlayerPrefs.SetFloat("MONEY_KEYAXIS", 300);
		// The stored AXIS data holds a junk battle entry and a weapon entry 7 with no count;
		// loading skips both.
		PlayerPrefs.SetString("LEVELS_DATA_KEYAXIS", "0:0:1|junk|1:1:0");
		PlayerPrefs.SetString("WEAPONS_KEYAXIS", "0:4|7");
		PlayerPrefs.SetInt("RECORD_KEY3", 9);
		StartGame();
		Assert.Equal(300f, Manager.getCurrenMoney());
		Manager.setCurrentFraction(BelongTo.ALIES);
		// Clearing the ALIES data must leave the AXIS money, medals, weapons and records intact.
		Manager.clearStoredData(BelongTo.ALIES);
		Manager.setCurrentFraction(BelongTo.AXIS);
		Assert.True(Manager.canContinueGame(BelongTo.AXIS));
		Assert.Equal(300f, Manager.getCurrenMoney());
		Assert.Equal(1, Manager.getMedalsToForBattle(0));
		Assert.Equal(BelongTo.ALIES, Manager.getBelongToForBattle(1));
		Assert.Equal(4, Manager.getWeaponById(0).getOwnedNumber());
		// RECORD_KEY3 is read back as the best result for level 3.
		Assert.Equal(9, Manager.getStoredBestResultForLevel(3));
	}
}
