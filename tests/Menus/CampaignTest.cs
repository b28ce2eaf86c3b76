/*
 * Checks the campaign menu against saved progress. Progress writes money, points, level data and
 * weapons under keys suffixed with a side name before the menu starts. The tests then read the
 * completion labels, the CONTINUE buttons' alpha, and what NEW GAME and CONTINUE load and reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTest : Game {
	/// <summary>
	/// Every key ends with the side name, so writing progress for one side leaves the other with
	/// none.
	/// </summary>
	static void Progress(string side) {
		PlayerPrefs.SetFloat("MONEY_KEY" + side, 500);
		PlayerPrefs.SetInt("POINTS_KEY" + side, 70);
		PlayerPrefs.SetString("LEVELS_DATA_KEY" + side, "0:1:2|1:0:0");
		PlayerPrefs.SetString("WEAPONS_KEY" + side, "0:3");
	}

	[Fact]
	public void ContinueOnlyWithThatSidesProgressAndNewGameClearsIt() {
		Progress("ALIES");
		StartGame();
		GuiDraw[] cont = OpenCampaign();
		// Only the allied side has data, so one label reads 33% and the other 0%. The axis
		// CONTINUE is drawn at alpha 0.3 and a click on it loads nothing.
		Assert.Contains("COMPLETED 33%", Host.DrawnTexts());
		Assert.Contains("COMPLETED 0%", Host.DrawnTexts());
		Assert.Equal(1f, cont[0].color.a);
		Assert.Equal(0.3f, cont[1].color.a);
		Host.Click(cont[1].rect.x + 5, cont[1].rect.y + 5);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("load"));

		Host.Click("newGameButton");
		// NEW GAME loads the allied map, resets money and points to -1 and the strings to empty,
		// and leaves money at 100 with ten weapons owned.
		Assert.Equal("load " + Level0.MapLevel[(int)BelongTo.ALIES], Host.log.Last());
		Assert.Equal(-1f, PlayerPrefs.GetFloat("MONEY_KEYALIES"));
		Assert.Equal(-1, PlayerPrefs.GetInt("POINTS_KEYALIES"));
		Assert.Equal("", PlayerPrefs.GetString("LEVELS_DATA_KEYALIES"));
		Assert.Equal("", PlayerPrefs.GetString("WEAPONS_KEYALIES"));
		Assert.Equal(100f, Manager.getCurrenMoney());
		Assert.False(Manager.canContinueGame(BelongTo.ALIES));
		Assert.Equal(10, Manager.getCurrentWeapon().getOwnedNumber());
	}

	[Fact]
	public void ContinueLoadsTheSidesMapWithItsSavedMoney() {
		Progress("AXIS");
		StartGame();
		GuiDraw axis = OpenCampaign()[1];
		Host.Click(axis.rect.x + 5, axis.rect.y + 5);
		Assert.Equal("load " + Level0.MapLevel[(int)BelongTo.AXIS], Host.log.Last());
		Assert.Equal(BelongTo.AXIS, Manager.getCurrentFraction());
		// CONTINUE must restore the 500 money written by Progress.
		Assert.Equal(500f, Manager.getCurrenMoney());
	}

	[Fact]
	public void ABattleWonAfterNewGameLightsContinueBackInTheMenu() {
		StartGame();
		Assert.Equal(0.3f, OpenCampaign()[0].color.a);
		Host.Click("newGameButton");
		// Completing a battle after a new game is enough for CONTINUE to show full alpha once the
		// menu reloads.
		Manager.setLevelCompleted(0, 3);
		Host.LoadLevel(Level0.MainMenu);
		Host.Wait(2);
		Assert.Equal(1f, OpenCampaign()[0].color.a);
	}
}
