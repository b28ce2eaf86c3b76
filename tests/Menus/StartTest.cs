/*
 * Starts level 0 and checks the first drawn items, the menu music, the banner output and the later
 * link buttons, then reloads level 0 to check that the same single GameManagerScript is kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTest : Game {
	[Fact]
	public void LevelZeroStartsOneKeptGameManagerAndSlidesInTheMenu() {
		MainMenu menu = StartGame();
		Assert.Equal(new[] { "backgroundTexture", "topLogoTexture", "singlePlayerButton", "optionsButton", "multiPlayerButton", "leaderboardButton" },
			Host.DrawnTexts());
		Assert.Equal("menuMusic", Manager.audio.clip.name);
		Assert.True(Manager.audio.isPlaying);
		Assert.Contains("MoPub: banner", printed.ToString());
		Host.Wait(1.5f);
		Assert.Contains("likeButtonTexture", Host.DrawnTexts());
		Assert.Contains("fullVersionButtonTexture", Host.DrawnTexts());

		GameManagerScript first = Manager;
		// After two steps of the reload, the first manager must still be the only one in the
		// scene.
		Application.LoadLevel(Level0.MainMenu);
		Host.Step();
		Host.Step();
		Assert.Same(first, Manager);
		Assert.Single(Object.FindSceneObjectsOfType(typeof(GameManagerScript)));
	}
}
