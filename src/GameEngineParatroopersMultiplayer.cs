using UnityEngine;

public class GameEngineParatroopersMultiplayer : GameEngineParatroopers
{
	//Remaining play time
	private float playTime;
	// Timer started
	private bool started =false;
	// Initial play time in sec
	private float initialPlayTime = 3 * 60.0f;

	public GameEngineParatroopersMultiplayer() {
	
	}

	void Awake() {
		killedEnemies = new int[2];
		currentFailedNumber = new int[2];
		playTime = initialPlayTime;
	}

	public override ShowReason isLevelLost() {
		return ShowReason.IN_GAME;
	}

	void Update () {
		if(started){
			playTime -= Time.deltaTime;
		}
	}

	public override bool isLevelCompleted()
	{
		return (playTime <= 0);
	}

	//Starts game in multiplayer mode
	public void startTime() {
		started = true;
	}

	public float getTime(){
		return playTime;
	}

	//Restart multiplayer games
	public override void restartLevel() {
		base.restartLevel();	
		this.playTime = initialPlayTime;
		this.started = true;
	}
}
