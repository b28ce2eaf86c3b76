/*
 * Controls one battle flag on the map. Start records where the scene's flag sits as the drop
 * target and then destroys it. Each showFlag later spawns a fresh flag from flagPrefab at
 * initialPosition after a delay, tinted by side and medals. Update slides the flag down to the
 * target, holds it there, and after hideFlag slides it back up and destroys it.
 */
using UnityEngine;
using System.Collections;

public class MapBattle : MonoBehaviour {
	public Material[] aliedFlagMaterials;
	public Material[] axisFlagMaterials;
	public Transform initialPosition;
	public GameObject flagPrefab;
	public GameObject flag;
	private Vector3 destPosition;
	
	private float startTime;
	public int battleId;
	private float goingDownSpeed=1;
	private BelongTo belongTo;
	private GameManagerScript gameManager;
	/// <summary>
	/// OFF means no flag object exists; Update does nothing while flag is null.
	/// </summary>
	private enum State{OFF,GOING_DOWN,STAY,GOING_UP};
	private State currentState;
	
	// Use this for initialization
	void Start () {
		destPosition=flag.transform.position;
		gameManager=GameManagerScript.getGameManager();
		belongTo=gameManager.getBelongToForBattle(battleId);
		turnOff ();
		
		Debug.Log ("Start flag ended: "+battleId);
	}
	
	private void turnOff(){
		currentState=State.OFF;
		
		Destroy (flag);
	
	}
	
	/// <summary>
	/// Every battle counts as active when all levels are unlocked; otherwise belongTo is refreshed
	/// from the game manager on each call.
	/// </summary>
	public bool isActive(){
		if(gameManager==null){
			gameManager=GameManagerScript.getGameManager();
		}
		if(gameManager.allLevelsUnlocked){
			return true;
		}
		belongTo=gameManager.getBelongToForBattle(battleId);
		bool result=(belongTo!=BelongTo.NOT_ACTIVE);
		
		Debug.Log ("Flag is active: "+battleId+" "+result);
		return result;
	}
	
	public void showFlag(float timeout){
		Debug.Log ("Show flag called "+battleId);
		// showFlag may be called before this object's Start, so the game manager and side are
		// fetched here as well.
		if(gameManager==null){
			gameManager=GameManagerScript.getGameManager();
			belongTo=gameManager.getBelongToForBattle(battleId);
		}
		
		StartCoroutine(showFlagDelayed (timeout));
	}
	
	
	protected IEnumerator showFlagDelayed(float t) {
        // suspend execution for t seconds
        yield return new WaitForSeconds (t);
		
		showFlagInternal();
	}
	
	protected void showFlagInternal(){
		currentState=State.GOING_DOWN;
		startTime=0;
		//duplicate and make a flag, destroying one still shown;
		Destroy (flag);
		flag=(GameObject)Instantiate (flagPrefab,initialPosition.position,flagPrefab.transform.rotation);
		flag.transform.parent=transform;
		flag.name="flag";
		//changing material:
		Transform flagbone=flag.transform.Find ("Flag");
		
		Debug.Log ("loaded belong2: "+belongTo);
		int medalsTo=gameManager.getMedalsToForBattle (battleId);
		// medalsTo indexes the material arrays, so each array needs an entry for every medals
		// value; any side other than ALIES uses the axis set.
		Material m=belongTo==BelongTo.ALIES?aliedFlagMaterials[medalsTo]:axisFlagMaterials[medalsTo];
		Debug.Log (m);
		
		flagbone.renderer.material=m;
	}
	
	public void hideFlag(){
		StopAllCoroutines();
		currentState=State.GOING_UP;
		startTime=0;
	}
	

	void Update () {
		if(flag==null){
			return;
		}
		if(currentState==State.GOING_DOWN){
			// startTime runs from 0 to 1 as the lerp factor, so at speed 1 the slide takes one
			// second, about 60 frames at 60 fps.
			startTime+=Time.deltaTime*goingDownSpeed;
			if(startTime<1){
				flag.transform.position=Vector3.Lerp(initialPosition.position,destPosition,startTime);
			}else{
				flag.transform.position=destPosition;
				currentState=State.STAY;
			}
		}else if(currentState==State.GOING_UP){
			startTime+=Time.deltaTime*goingDownSpeed;
			if(startTime<1){
				flag.transform.position=Vector3.Lerp(destPosition,initialPosition.position,startTime);
			}else{
				// Reaching the top destroys the flag and returns the state to OFF.
				turnOff();
			}
		}
	}
}
