/*
 * Camera rules for the airplane level: random spawn heights, weapon 2 and fresh enemy and allied
 * timers on scene start, and a best-kill record.
 */
using System;
using UnityEngine;

public class RaldaraCameraAirplanes : RaldaraCameraParatroopers {

	override protected Vector3 getRandomPosition() {
		// Height is uniform between moveMinY/2 and moveMaxY; for example, min 4 and max 20 give 2
		// to 20.
		float y = UnityEngine.Random.value * (moveMaxY - moveMinY/2) + moveMinY/2;
		return new Vector3(paratrooperPosition.x, y, paratrooperPosition.z);
	}

    override protected void initScene() {
        gameManager.setCurrentWeaponById(2);

        base.initScene();
        
        currentEnemyTimeout = defaultTimeout;
        currentAliedTimeout = aliedDefaultTimeout;
        lastAliedProductionTime = Time.time;
    }

    protected override void storeRecord(ShowReason reason, int medals, int score, float time) {
        // A record is kept only in the enemiesToKill == -1 mode, and only when the kill count
        // beats bestResult.
        if (gameEngine.enemiesToKill == -1 && gameEngine.getKilledEnemiesNumber() > bestResult) {
            gameManager.setStoredBestResultForLevel(levelId, gameEngine.getKilledEnemiesNumber());
            OpenFeintManager.getInstance().postAirstrikeResult(gameEngine.getKilledEnemiesNumber());
        } 
    }
}
