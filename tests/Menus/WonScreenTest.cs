/*
 * Builds a won screen with a game manager instantiator and checks its timing: the image appears
 * between 0.9 and 1.1 seconds, the message only after about three seconds, and clicking the image
 * loads the main menu.
 */
using UnityEngine;
using Xunit;

public class WonScreenTest : Game {
	[Fact]
	public void ImageAfterOneSecondMessageAfterThreeAndAClickReturnsToTheMenu() {
		Host.Build(() => {
			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			WonLevelScreen won = Level0.Fill(camera.AddComponent<WonLevelScreen>());
			won.message = "THE WAR IS WON";
			camera.AddComponent<GameManagerInstantiate>().prefabGameManager = prefab.transform;
		});
		Host.Wait(0.9f);
		Assert.DoesNotContain("wonImage", Host.DrawnTexts());
		Host.Wait(0.2f);
		Assert.Contains("wonImage", Host.DrawnTexts());
		Assert.DoesNotContain("THE WAR IS WON", Host.DrawnTexts());
		Host.Wait(2);
		Assert.Contains("THE WAR IS WON", Host.DrawnTexts());
		Host.Click("wonImage");
		Assert.Contains("load " + Level0.MainMenu, Host.log);
	}
}
