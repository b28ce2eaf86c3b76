using UnityEngine;

public abstract class ThrowControl : MonoBehaviour {

	protected bool drawPrevTrack;
	protected GameObject playerObject;
	protected Shooter shooter;
	protected bool shouldUpdate;
	protected int playerIndex;
	protected PlayMode currentPlayMode;
	
	protected ThrowControl(){
		
	}
	public void setCurrentPlayMode(PlayMode pm){
		currentPlayMode = pm;
	}// end setCurrentPlayMode
	
	public void setPlayerIndex(int ind){
		playerIndex = ind;
	}// end setPlayerIndex
	
	
	protected string getPlayerTag(){
		return "Player" + (playerIndex != 0 ? playerIndex+1+string.Empty : string.Empty);
	}// end getPlayerTag
	
	public virtual void updatePlayer(GameObject player, int pInd){
		
		//Without a given player, the player is looked up by its tag
		if(player == null){
			playerObject = GameObject.FindGameObjectWithTag (getPlayerTag());
		}else{
			playerObject = player;
		}
		
		if(playerObject != null){
			shooter = playerObject.GetComponent<Shooter>();
			if (shooter == null || shooter is RaldaraTankShooter){
				shouldUpdate = true;
			}else{
				shouldUpdate = false;
			}// end if
		}// end if
		setPlayerIndex(pInd);
	}// end updatePlayer
	
	public abstract InputState handleInput();
	public abstract void drawControlGUI();
	
	public abstract void resetState();
}
