/*
 * Turns the paratrooper mode into a two-player game on one screen. Drops are switched off while a
 * name window is shown. GO stores the names, shows each player's coloured area and starts a
 * five-second coroutine; a click can start play sooner. startGame runs only once, guarded by the
 * production flag: it resets the drop timers, replaces the panels with two kill-count labels and a
 * clock, and starts the engine's timer. The end screen shows both players' kills and names and
 * stores no record.
 */
using UnityEngine;
using System.Collections;

public class RaldaraCameraParatroopersMultiplayer : RaldaraCameraParatroopers
{
	protected GetNamesWindow getNamesWindow;
	public MultiResSkin getNamesSkin;
	
	protected ColorPlayerRenderer player1Renderer;
	protected ColorPlayerRenderer player2Renderer;
	public Texture redTexture;
	public Texture blueTexture;
	
	public MultiResSkin infoPlayersSkin;
	
	private string player1Name;
	private string player2Name;
	
	private GameEngineParatroopersMultiplayer multiplayerEngine;
	
	private SlideMessage player1Info;
	private SlideMessage player2Info;
	private SlideMessage timePlay;
	
	/// <summary>
	/// Seconds the coloured player areas stay up before play starts on its own.
	/// </summary>
	private float infoTimeout = 5f;
	
	protected override void initTopControls()
	{
		base.initTopControls();
		getNamesWindow = new GetNamesWindow(0.7f, 0.9f, getNamesSkin);
		getNamesWindow.show(ShowDirection.DOWN, false);
		getNamesWindow.addRendererAction("GO", new ActionClickHandler(onGo), true);
		addRendererIfNeeded(getNamesWindow);
		// Keeps handleAdditionalActions from dropping anyone until startPlay switches this back
		// on.
		shouldProduceParatroopers = false;
		// The engine must be the multiplayer type; otherwise the cast throws.
		multiplayerEngine = (GameEngineParatroopersMultiplayer)gameEngine;
	}
	
	protected override PlayMode getPlayMode()
	{
		return PlayMode.MULTIPLAYER_ONE_SCREEN;
	}
	
	private void onGo()
	{
		player1Name = getNamesWindow.getPlayerName(0);
		player2Name = getNamesWindow.getPlayerName(1);
		getNamesWindow.hide(ShowDirection.UP, false);
		// Player 1 uses the blue texture and is told to kill red paratroopers; player 2 gets the
		// reverse.
		player1Renderer = new ColorPlayerRenderer(blueTexture, player1Name, "Slide over this area\nto kill red paratroopers", infoPlayersSkin, 0);
		player2Renderer = new ColorPlayerRenderer(redTexture, player2Name, "Slide over this area\nto kill blue paratroopers", infoPlayersSkin, 1);
		addRendererIfNeeded(player1Renderer);
		addRendererIfNeeded(player2Renderer);
		player1Renderer.show(ShowDirection.RIGHT, false);
		player2Renderer.show(ShowDirection.LEFT, false);
		// If nobody clicks, play starts after infoTimeout; startGame ignores a call that comes
		// after play has begun.
		StartCoroutine(hideInfoAfterTimeout(infoTimeout));
	}
	
    IEnumerator hideInfoAfterTimeout(float time)
    {
        yield return new WaitForSeconds(time);
        startGame();
    }
	
	protected override EndLevelMode getLevelType ()
	{
		return EndLevelMode.MULTIPLAYER;
	}
	
	private bool startGame()
	{
		// Passes only after the names are confirmed and before production starts. startPlay sets
		// the flag, so later clicks or the coroutine get false.
		if (!shouldProduceParatroopers && getNamesWindow != null && !getNamesWindow.isShown() && player1Renderer != null)
		{
			startPlay();
			if (player1Renderer != null && player2Renderer != null)
			{
				player2Renderer.hide(ShowDirection.RIGHT, false);
				player1Renderer.hide(ShowDirection.LEFT, false);
			}
			// Kill-count labels sit at x 0 and 0.8, each 0.2 wide, one per player.
			player1Info = new SlideMessage(new Vector2(0f, messageTopMargin), 0.2f, 0.1f, getPlayerInfo(0), killedSkin, false);
			player2Info = new SlideMessage(new Vector2(0.8f, messageTopMargin), 0.2f, 0.1f, getPlayerInfo(1), killedSkin, false);
			player1Info.show(ShowDirection.RIGHT, true);
			player2Info.show(ShowDirection.LEFT, true);
			topOptionsRenderer.show(ShowDirection.DOWN, false);
			addRendererIfNeeded(player1Info);
			addRendererIfNeeded(player2Info);
			((GameEngineParatroopersMultiplayer)gameEngine).startTime();
			// An older clock label slides away before a new one replaces it.
			if (timePlay != null)
			{
				timePlay.hide(ShowDirection.DOWN, true);
			}
			timePlay = new SlideMessage(new Vector2(0.4f, 0.9f), 0.2f, 0.1f, getTimeString(), controlsSkin, false);
			timePlay.show(ShowDirection.UP, true);
			addRendererIfNeeded(timePlay);
			return true;
		}
		return false;
	}
	
	private string getTimeString()
	{
		float currentTime = ((GameEngineParatroopersMultiplayer)gameEngine).getTime();
		return gameManager.formatTimeString(currentTime);
	}
	
	protected string getPlayerInfo (int playerIndex)
	{
		return string.Empty + multiplayerEngine.getKilledNumber(playerIndex);
	}
	
	protected override void initOptions()
	{
		options = new OptionsRenderer(inGameSkin, "OPTIONS", 1, 3, 0.1f, 0.25f, 0.1f);
		options.addRendererAction("RESTART LEVEL", new ActionClickHandler(restartLevelH), true);
		options.addRendererAction("RETURN TO MENU", new ActionClickHandler(onReturnToMenu), true);
		options.addRendererAction("BACK TO GAME", new ActionClickHandler(onBackToGame), true);
		addRendererIfNeeded(options);
	}
	
	/// <summary>
	/// The base class's handlers are private, so this class keeps its own copies for its menu.
	/// </summary>
	private void restartLevelH()
	{
		restartLevel();
		if (options != null && options.isShown())
		{
			options.hide(ShowDirection.UP, true);
		}
	}
	
	private void onReturnToMenu()
	{
		loadLevel(gameManager.mainMenuLevelId);
	}
	
	protected override void handleOnNeedToShowPlayer()
	{
	}
	
	private void startPlay()
	{
		// Both streams use 7 s and shrink by 1% per drop.
		defaultTimeout = 7f;
		aliedDefaultTimeout = 7f;
		timeoutEnemyFactor = 0.99f;
		timeoutAliedFactor = 0.99f;
		currentEnemyTimeout = defaultTimeout;
		currentAliedTimeout = aliedDefaultTimeout;
		shouldProduceParatroopers = true;
		// With the last time at 0, the first enemy drops as soon as Time.time passes 7 s.
		lastProductionTime = 0f;
		// Allied drops start half a timeout in: at Time.time 20 this gives 16.5, so the first
		// allied drop comes after 23.5.
		lastAliedProductionTime = Time.time - currentAliedTimeout / 2;
	}
	
	protected override bool handleGUIControls ()
    {
        bool result = base.handleGUIControls();
        if (player1Info != null)
        {
            player1Info.updateContent(getPlayerInfo(0));
        }
        if (player2Info != null)
        {
            player2Info.updateContent(getPlayerInfo(1));
        }
        //start game
		if (Input.GetMouseButtonDown (0))
        {
			return startGame();
        }
		if (timePlay != null)
		{
			timePlay.updateContent(getTimeString());
		}
        return result;
    }
	
	protected override bool canHandleInput ()
    {
        // Swipes count only after play has started and player 1's coloured area is hidden.
        return shouldProduceParatroopers && (player1Renderer != null) && player1Renderer.isHidden();
    }
	
	protected override void displayEndScreen (ShowReason reason, int medals, int score, float time)
	{
		if (endLevelRenderer != null)
		{
			Destroy(endLevelRenderer);
		}
		endLevelRenderer = gameManager.getEndLevelOptionsRenderer();
		
		LevelEndedRenderer levelEndedControl = endLevelRenderer.GetComponent<LevelEndedRenderer>();
		
		// Player 1's kills go in the score slot and player 2's in the extra slot, together with
		// both names.
		levelEndedControl.initControls(reason, medals, levelTitle, multiplayerEngine.getKilledNumber(0), time, getLevelType(), multiplayerEngine.getKilledNumber(1), player1Name, player2Name);
		
		if (!topOptionsRenderer.isHidden())
		{
			topOptionsRenderer.hide(ShowDirection.UP, true);
		}
		gameManager.showAdvertIfNeeded();
	}
}
