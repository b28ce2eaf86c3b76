/*
 * Checks the sound and music switches in the main menu options. The labels flip between TURN OFF
 * and TURN ON, the music stops, and after Host.Reset and a new start the saved choice still
 * applies. The second test shows that sound off mutes other playing audio sources but leaves the
 * manager's music unmuted.
 */
using UnityEngine;
using Xunit;

public class OptionsTest : Game {
	[Fact]
	public void SoundAndMusicSwitchTheirLabelsAndStaySwitchedAfterARestart() {
		StartGame();
		Host.Click("optionsButton");
		Host.Wait(1);
		Host.Click("TURN OFF THE SOUND");
		Host.Click("TURN OFF THE MUSIC");
		// One step lets the menu redraw with the switched labels.
		Host.Step();
		Assert.False(Manager.shouldPlaySound());
		Assert.False(Manager.shouldPlayMusic());
		Assert.False(Manager.audio.isPlaying);
		Assert.Contains("TURN ON THE SOUND", Host.DrawnTexts());
		Assert.Contains("TURN ON THE MUSIC", Host.DrawnTexts());
		Host.Click("BACK TO GAME");
		Host.Wait(2);
		Assert.Contains("singlePlayerButton", Host.DrawnTexts());
		Assert.DoesNotContain("BACK TO GAME", Host.DrawnTexts());

		// The restart keeps the same prefs file set up in the constructor, so both choices must be
		// read back from it.
		Host.Reset();
		StartGame();
		Assert.False(Manager.audio.isPlaying);
		Host.Click("optionsButton");
		Host.Wait(1);
		Assert.Contains("TURN ON THE SOUND", Host.DrawnTexts());
		Host.Click("TURN ON THE MUSIC");
		Assert.True(Manager.shouldPlayMusic());
		Assert.Equal("menuMusic", Manager.audio.clip.name);
		Assert.True(Manager.audio.isPlaying);
	}

	[Fact]
	public void SoundOffMutesThePlayingSoundsOfTheLevelButNotTheMusic() {
		StartGame();
		AudioSource fx = null;
		Host.Build(() => fx = new GameObject("Explosion").AddComponent<AudioSource>());
		fx.Play();
		// The effect keeps playing while muted, so turning sound back on unmutes it in place.
		Manager.setPlayingSound(false);
		Assert.True(fx.mute);
		Assert.False(Manager.audio.mute);
		Manager.setPlayingSound(true);
		Assert.False(fx.mute);
		Assert.True(fx.isPlaying);
	}
}
