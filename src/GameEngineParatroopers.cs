/*
 * Paratrooper mode of the engine. It counts missed paratroopers per side and reuses the
 * remaining-throws counter to show how many more misses are allowed. The level is lost when the
 * opposite side's misses reach maxFailedNumber.
 */
using UnityEngine;

public class GameEngineParatroopers : GameEngine
{
	#region general info
	public int maxFailedNumber;
	protected int[] currentFailedNumber;

	#endregion

	#region engine Checking methods
	
	public GameEngineParatroopers() {
		
	}

	void Awake() {
		this.killedEnemies = new int[2];
		this.currentFailedNumber = new int[2];
		// The inherited throw counter is reused as misses remaining, starting at the serialized
		// maxFailedNumber.
		this.updateRemainingThrows(maxFailedNumber);
	}
	
	void Start() {
		base.Start();
		gameManager = (GameObject.Find("GameManager").GetComponent("GameManagerScript")) as GameManagerScript;
        oppositeFraction = gameManager.getOppositeFraction();
		gameManager.cacheInterstitialIfNeeded();
	}

	#endregion

	#region  level management

	public virtual void addFailed(BelongTo fraction) {
		this.currentFailedNumber[(int)fraction]++;
		// Only the opposite side's misses count: with maxFailedNumber 5 and two such misses,
		// remaining becomes 3.
		this.updateRemainingThrows(maxFailedNumber - getCurrentFailedNumber());
	}

	public int getFailedNumber (int index) {
		return currentFailedNumber[index];
	}

	public int getCurrentFailedNumber () {
		return gameManager!=null? currentFailedNumber[(int)(gameManager.getOppositeFraction())] : 0;
	}

	#endregion

	#region  State methods
	
	public override ShowReason isLevelLost() {
		// An own-side kill is reported before too many misses.
		if(getKilledOursNumber() > 0) {
			return ShowReason.LOST_KILLE_ALIED;
		}
		if(getCurrentFailedNumber() >= maxFailedNumber) {
			return ShowReason.LOST_TO_MANY_MISSED;
		}
		return ShowReason.IN_GAME;
	}

	public override void restartLevel() {
		base.restartLevel();	
		this.currentFailedNumber[0] = 0; this.currentFailedNumber[1] = 0;
		this.updateRemainingThrows(maxFailedNumber);
	}

	#endregion
}
