/*
 * Runs the single-player paratrooper mode from the camera. Start takes the spawn height, depth and
 * rotation from a placed template and then removes the template. Each frame
 * handleAdditionalActions drops enemy paratroopers, and allied ones if enabled, at a random x
 * between moveMinX and moveMaxX, with the gap between drops shrinking each time. Swipes are
 * counted as shots. The top label shows kills against a target or against the stored best. At
 * level end the score is shown, and in non-default end modes a new best may be saved and posted to
 * OpenFeint.
 */
using UnityEngine;
using System;

public class RaldaraCameraParatroopers : RaldaraCameraControl
{
	public GameObject paratrooperPrefab;
	public GameObject firstParatrooper;
	
	public bool withAliedParatroopers;
	public GameObject aliedParatrooperPrefab;
	
	protected Vector3 paratrooperPosition;
	protected Quaternion paratrooperRotation;
	
	/// <summary>
	/// Current gap in seconds between drops; each drop multiplies it by its factor, so drops come
	/// faster over time.
	/// </summary>
	protected float currentEnemyTimeout;
	protected float currentAliedTimeout;
	/// <summary>
	/// This class never sets lastProductionTime before the first drop, so it stays 0 until then.
	/// </summary>
	protected float lastProductionTime;
	protected float lastAliedProductionTime;
	
	protected float defaultTimeout = 5f;
	protected float aliedDefaultTimeout = 12f;
	
	protected float timeoutEnemyFactor = 0.99f;
	protected float timeoutAliedFactor = 0.95f;
	
	protected bool shouldProduceParatroopers = true;
	
	protected int bestResult;
	
    public EndLevelMode levelEndMode;
	
	void Start ()
	{	
		currentPlaymode = getPlayMode();
		startCheckTime = Time.time;
		initialSets();
		// Must be read before getRandomPosition below, which takes y and z from it.
		paratrooperPosition = firstParatrooper.transform.position;
		// The template is moved and reparented but then destroyed, so only its recorded position
		// and rotation are used as spawn values.
		firstParatrooper.transform.position = getRandomPosition() + Vector3.up * 5f;
		firstParatrooper.transform.parent = gameEngine.getDynamicLevelObject().transform;
		paratrooperRotation = firstParatrooper.transform.rotation;
		Destroy(firstParatrooper);
	}
	
	private GameObject getNewParatrooper(GameObject prefab)
	{
		Vector3 currentParatrooperPosition = getRandomPosition();
		GameObject newParatrooper = (GameObject)Instantiate(prefab, currentParatrooperPosition, paratrooperRotation);
		newParatrooper.transform.parent = gameEngine.getDynamicLevelObject().transform;
		return newParatrooper;
	}
	
	public override void handleShootDone ()
	{
		shotsNumber++;
	}
	
	protected override void handleAdditionalActions()
	{
		// Example: with the 5 s default and factor 0.99, enemy drops come 5, 4.95 and 4.90 s
		// apart; allied drops, with factor 0.95, come 12, 11.4 and 10.83 s apart.
		if (shouldProduceParatroopers && (Time.time - lastProductionTime > currentEnemyTimeout))
		{
			currentEnemyTimeout = currentEnemyTimeout * timeoutEnemyFactor;
			lastProductionTime = Time.time;
			getNewParatrooper(paratrooperPrefab);
		}
		// Allied drops use the same production switch, so turning it off stops both streams.
		if (withAliedParatroopers && shouldProduceParatroopers && (Time.time - lastAliedProductionTime > currentAliedTimeout))
		{
			currentAliedTimeout = currentAliedTimeout * timeoutAliedFactor;
			lastAliedProductionTime = Time.time;
			getNewParatrooper(aliedParatrooperPrefab);
		}
		remainingThrowsRender.updateFactor(gameEngine.getRemainingThrows());
	}
	
	protected virtual Vector3 getRandomPosition ()
	{
		// Picks x evenly across the camera's move range; for example min -10, max 30 and value
		// 0.25 give x = 0.
		float randX = UnityEngine.Random.value * (moveMaxX - moveMinX) + moveMinX;
		return new Vector3(randX, paratrooperPosition.y, paratrooperPosition.z);
	}
	
	protected override void initScene()
	{
		gameManager.setCurrentWeaponById(1);
		base.initScene();
		currentEnemyTimeout = defaultTimeout;
		currentAliedTimeout = aliedDefaultTimeout;
		// The allied timer starts here, so the first allied drop waits a full allied timeout.
		lastAliedProductionTime = Time.time;
		// With no kill target (enemiesToKill is -1), the stored best is loaded for the label and
		// for the later record check.
		if (gameEngine.enemiesToKill == -1) 
		{
			bestResult = gameManager.getStoredBestResultForLevel(levelId);
		}
	}
	
	protected override void initTopControls()
	{
		topOptionsRenderer = new TopControlsRenderer(lorneteTxt, optionsTxt, weaponsTexts);
		topOptionsRenderer.addRendererAction("OPTIONS", new ActionClickHandler(onShowOptions), true);
		
		addRendererIfNeeded(topOptionsRenderer);
		addClickable(topOptionsRenderer);
		initRemainingRenderer();
	}
	
	protected override void handleApproachingPlayer()
	{
		//do nothing
	}
	
	protected override void handleFollowWeapon ()
	{
	}
	
	protected override void handleCheckingGoBack ()
	{
	}
	
	protected override EndLevelMode getLevelType ()
	{
		return levelEndMode;
	}
	
	protected override void storeRecord (ShowReason reason, int medals, int score, float time)
	{
		// Saves and posts only when there is no kill target and the kill count beats the best
		// loaded at init; a tie stores nothing.
		if (gameEngine.enemiesToKill == -1 && (gameEngine.getKilledEnemiesNumber() > bestResult)) 
		{
			gameManager.setStoredBestResultForLevel(levelId, gameEngine.getKilledEnemiesNumber());
			OpenFeintManager.getInstance().postAirborneResult(gameEngine.getKilledEnemiesNumber());
		}
	}
	
	protected override void displayEndScreen (ShowReason reason, int medals, int score, float time)
	{
		// Any previous end screen is destroyed before a new one is fetched, so repeated calls
		// don't stack.
		if (endLevelRenderer != null)
		{
			Destroy(endLevelRenderer);
		}
		endLevelRenderer = gameManager.getEndLevelOptionsRenderer();
		
		LevelEndedRenderer levelEndedControl = endLevelRenderer.GetComponent<LevelEndedRenderer>();
		
		// The CAMPAIGN end mode shows the passed score; every other mode shows the kill
		// count.
		int currentScore = levelEndMode == EndLevelMode.CAMPAIGN ? score : gameEngine.getKilledEnemiesNumber();
		
		levelEndedControl.initControls(reason, medals, levelTitle, currentScore, time, getLevelType(), 0, string.Empty, string.Empty);
		
		// Records are stored only outside the CAMPAIGN end mode.
		if (levelEndMode != EndLevelMode.CAMPAIGN)
		{
			storeRecord(reason, medals, currentScore, time);
		}
		
		if (!topOptionsRenderer.isHidden())
		{
			topOptionsRenderer.hide(ShowDirection.UP, true);
		}
		gameManager.showAdvertIfNeeded();
	}
	
	protected override bool canHandleInput ()
	{
        // Input counts only while a message object exists, a throw is allowed, the level is still
        // in game and the level is not completed.
        return activeMessage != null && canMakeNextThrow && (gameEngine.isLevelLost() == ShowReason.IN_GAME) && !gameEngine.isLevelCompleted();
	}
	
	protected override void onInputHandled (InputState st)
	{
		// Starting a swipe slides the info message away; finishing a throw counts one shot.
		if (st == InputState.BEGIN)
		{
			if (activeMessage != null && !activeMessage.isHidden())
			{
				activeMessage.hide(ShowDirection.LEFT, true);
			}
		} else if (st == InputState.THROW)
		{
			handleShootDone();
		}
	}
	
	protected override void checkGoBack ()
	{
		setCurrentState(CameraState.FREE);
	}
	
	public override void showPlayer ()
	{
		//donothing
	}
	
	protected override void initOptions ()
	{
		// The CAMPAIGN end mode keeps the base options menu; other modes get a menu with restart,
		// return to menu and back to game.
		if (levelEndMode == EndLevelMode.CAMPAIGN)
		{
			base.initOptions();
		}
		else
		{
			options = new OptionsRenderer(inGameSkin, "OPTIONS", 1, 3, 0.1f, 0.25f, 0.1f);
			options.addRendererAction("RESTART LEVEL", new ActionClickHandler(restartLevelH), true);
			options.addRendererAction("RETURN TO MENU", new ActionClickHandler(onReturnToMenu), true);
			options.addRendererAction("BACK TO GAME", new ActionClickHandler(onBackToGame), true);
			addRendererIfNeeded(options);
		}
	}
	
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
	
	protected override string getCurrentMessage()
	{
		if (gameEngine.enemiesToKill != -1)
		{
			// With a target the label reads like "7 OF 20". Without one it shows the count, plus
			// the best unless the stored best is -1.
			return string.Empty + gameEngine.getKilledEnemiesNumber() + " OF " + gameEngine.enemiesToKill + "\n";
		} else if (bestResult != -1)
		{
			return string.Empty + gameEngine.getKilledEnemiesNumber() + "\nBEST: " + bestResult;
		}
		return string.Empty + gameEngine.getKilledEnemiesNumber() + "\n";
	}
}
