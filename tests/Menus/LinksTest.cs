/*
 * Walks the main menu's outside links and quick modes. Each link click is checked as the last host
 * log entry. Return buttons step back through the campaign and single-player menus, each mode
 * button logs a load of its level, and escape on the main menu logs quit. Back reloads level 0 and
 * waits for the menu between modes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LinksTest : Game {
	void Back() {
		Host.LoadLevel(Level0.MainMenu);
		Host.Wait(2);
	}

	[Fact]
	public void QuickModesLoadTheirLevelsLinksOpenReturnGoesBackAndEscapeQuits() {
		StartGame();
		// The extra two seconds let the like and full-version buttons appear before they are
		// clicked.
		Host.Wait(2);
		Host.Click("likeButtonTexture");
		Assert.Equal("open http://www.facebook.com/plugins/like.php?href=http%3A%2F%2Fgame-page.example%2F", Host.log.Last());
		Host.Click("fullVersionButtonTexture");
		Assert.Equal("open market://details?id=com.example.fullgame", Host.log.Last());
		Host.Click("leaderboardButton");
		Assert.EndsWith("OpenFeint: dashboard opened\n", printed.ToString());

		OpenCampaign();
		// Each return goes one menu up: from campaign to single player, then to the main menu.
		Host.Click("returnButton");
		Host.Wait(2);
		Assert.Contains("campaignButton", Host.DrawnTexts());
		Host.Click("returnButton");
		Host.Wait(2);
		Assert.Contains("singlePlayerButton", Host.DrawnTexts());

		Host.Click("singlePlayerButton");
		Host.Wait(2);
		Host.Click("airboneButton");
		Assert.Equal("load " + Level0.AirborneLevel, Host.log.Last());
		Back();
		Host.Click("singlePlayerButton");
		Host.Wait(2);
		Host.Click("airstrikeButton");
		Assert.Equal("load " + Level0.AirstrikeLevel, Host.log.Last());
		Back();
		Host.Click("multiPlayerButton");
		Assert.Equal("load " + Level0.AirborneMultiplayerLevel, Host.log.Last());
		Back();
		Host.Key(KeyCode.Escape);
		Assert.Equal("quit", Host.log.Last());
	}
}
