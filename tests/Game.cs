/*
 * What every test starts from: a fresh engine stand-in with its own PlayerPrefs file, the example's
 * GameManager prefab, and a level loader that builds level 0 and leaves other levels empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable {
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	protected readonly GameManagerScript prefab;
	protected readonly StringWriter printed = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Game() {
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
		Console.SetOut(printed);
		Host.Reset();
		prefab = Level0.GameManagerPrefab();
		Host.levelLoader = level => { if (level == Level0.MainMenu) Level0.Build(prefab); };
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(prefsFile);
	}

	/// <summary>Level 0 started and left until its buttons have slid in.</summary>
	protected MainMenu StartGame() {
		MainMenu menu = Level0.Build(prefab);
		Host.Wait(2);
		return menu;
	}

	/// <summary>SINGLE PLAYER, then CAMPAIGN; returns the two CONTINUE buttons drawn.</summary>
	protected static GuiDraw[] OpenCampaign() {
		Host.Click("singlePlayerButton");
		Host.Wait(2);
		Host.Click("campaignButton");
		Host.Wait(2);
		return Host.draws.Where(d => d.text == "continueGameButton").ToArray();
	}

	protected static GameManagerScript Manager { get { return GameManagerScript.getGameManager(); } }
}
