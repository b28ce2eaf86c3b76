/*
 * Tracks a level's kills per side, remaining throws and medal scoring, and can rebuild the level's
 * dynamic objects for a restart. Start reads the manager and records the pose of the object tagged
 * SceneDynamicObjects. restartLevel destroys that object, instantiates the levelDynamicObjects
 * prefab at the recorded pose, and resets the counters. Kill events arrive through onEnemyKilled
 * and feed isLevelCompleted and isLevelLost, which subclasses override for other modes.
 */
using System;
using UnityEngine;

public class GameEngine : MonoBehaviour
{
	#region general info

	/// <summary>
	/// Indexed by the BelongTo value cast to int, so only two sides, 0 and 1, fit.
	/// </summary>
	protected int[] killedEnemies;								//Keeps track of Killed enemies on both sides
	#endregion

	#region level restart my means of object re-creation
	
	public GameObject levelDynamicObjects;
	//Dynamic level positions
	private Vector3 startPosForDynamicObjects;
	private Quaternion startRotForDynamicObjects;
	protected GameObject startLevelObjects;

	#endregion
	#region gameplay info
	
	/// <summary>
	/// -1 turns off the kill-count win condition in isLevelCompleted.
	/// </summary>
	public int enemiesToKill = 3;
	protected int allowedThrows = 5;
	protected int remainingThrows = 5;

	#endregion

	#region serialized values
	
	protected GameManagerScript gameManager;

	protected BelongTo oppositeFraction;
	/// <summary>
	/// Ascending shot thresholds. pointsForMedals is read with the same index, so both arrays must
	/// line up and pointsForMedals must not be shorter.
	/// </summary>
	public int[] shootsForMedals;
	public int[] pointsForMedals;

	#endregion
	
	#region engine Checking methods

	public GameEngine () {
	}

	void Awake() {
		killedEnemies = new int[2];
	}

	#endregion

	#region public num info

	public int getAllowedThrows () {
		return allowedThrows;
	}	

	public int getRemainingThrows() {
		return this.remainingThrows;
	}

	public void updateRemainingThrows(int num) {
		this.remainingThrows = num;
	}

	#endregion
	
	protected void Start() {
		gameManager = (GameObject.Find("GameManager").GetComponent("GameManagerScript")) as GameManagerScript;
		startLevelObjects = GameObject.FindGameObjectWithTag("SceneDynamicObjects");
		startPosForDynamicObjects = startLevelObjects.transform.position;
		startRotForDynamicObjects = startLevelObjects.transform.rotation;
		oppositeFraction = gameManager.getOppositeFraction();
		gameManager.cacheInterstitialIfNeeded();
	}

	/// <summary>
	/// Returns the medal count for the first threshold the shot count does not exceed. With
	/// thresholds {2,4,6}, 1 shot gives 3, 3 shots give 2 and 7 shots give 0.
	/// </summary>
	public int getMedalsNumber(int shootsMade) {
		for (int i=0; i<shootsForMedals.Length; i++) {
			if(shootsForMedals[i] >= shootsMade) {
				return shootsForMedals.Length-i;
			} 
		}
		return 0;
	}

	public int getPointsNumber(int shootsMade, float timeFactor) {
		// The time bonus shrinks as timeFactor grows; a timeFactor of 60 adds 10 points.
		float timePoints = 600f/timeFactor;
		for (int i=0; i<shootsForMedals.Length; i++) {
			if(shootsForMedals[i] >= shootsMade) {

				return (int)(pointsForMedals[i] + timePoints);
			} 
		}
		// When the shot count is over every threshold, the last entry of pointsForMedals is still
		// awarded.
		return (int)(pointsForMedals[pointsForMedals.Length -1] + timePoints);
	}

	public GameObject getDynamicLevelObject() {
		if(startLevelObjects == null) {										//Fallback in case when level was already completed
			startLevelObjects = GameObject.FindGameObjectWithTag("SceneDynamicObjects");
		}
		return startLevelObjects;
	}

	public void liberatePrisoners() {
		GameObject dynObj = getDynamicLevelObject();
		BelongTo currentFraction = gameManager.getCurrentFraction();
		RaldaraEnemy[] enemies = dynObj.GetComponentsInChildren<RaldaraEnemy>();
		foreach (RaldaraEnemy enemy in enemies)
		{
			if(enemy.fraction == currentFraction) {
				GameObject.Destroy(enemy.gameObject);
			}		
		}
	}
	void Update () {

	}

	#region enemy management

	/// <summary>
	/// Handler of enemyKilled event; used in multiple games modes.
	/// </summary>
	/// <param name="data">Array of data where [0] is enemy side and [1] is points worth </param>
	public void onEnemyKilled(int[] data) {
		BelongTo fraction = (BelongTo) data[0];
		int points = data[1];
		// The first element is cast straight to an array index, so it must be 0 or 1.
		killedEnemies[(int)fraction]++;
        Debug.Log("Points: " + points);
		//If enemy killed was opposite fraction -> increase points
		if(fraction == gameManager.getOppositeFraction()){
            Debug.Log(" increasing Points");
			gameManager.increasePoints(points);
		}
	}

	public int getKilledNumber(int index) {
		return killedEnemies[index];
	}
	
	public int getKilledEnemiesNumber () {
		// Before Start has set gameManager, this reports 0.
		return gameManager!=null? killedEnemies[(int)oppositeFraction] : 0;
	}

	public int getKilledOursNumber () {
		return gameManager!=null? killedEnemies[(int)gameManager.getCurrentFraction()] : 0;
	}

	#endregion

	#region  level management

	public void destroyLevelObjects() {
		GameObject dynObj = GameObject.FindGameObjectWithTag("SceneDynamicObjects");
		if(dynObj!= null) {
			GameObject.Destroy(dynObj);
		}
	}
	public void createLevelObjects() {
		if(levelDynamicObjects !=null) {
			// Uses the pose recorded in Start, so the restarted level appears where the original
			// scene object stood.
			startLevelObjects = GameObject.Instantiate(levelDynamicObjects,startPosForDynamicObjects, startRotForDynamicObjects) as GameObject;
		}
	}

	public virtual void restartLevel() {	
		destroyLevelObjects();
		createLevelObjects();
		killedEnemies[0] = 0; killedEnemies[1] = 0;
		remainingThrows = allowedThrows;
	}

	#endregion

	#region  State methods
	
	public virtual bool isLevelCompleted() {
		if(this.enemiesToKill != -1 && getKilledEnemiesNumber() >= this.enemiesToKill) {
			return true;
		}
		return false;
	}

	public virtual ShowReason isLevelLost() {
		// Killing an own-side unit is checked first, so it wins over running out of throws when
		// both hold.
		if(getKilledOursNumber() > 0) {
			return ShowReason.LOST_KILLE_ALIED;
		}
		if(remainingThrows <= 0) {
			return ShowReason.LOST_SHOTS;
		}
		return ShowReason.IN_GAME;
	}

	#endregion
}
