/*
 * Runs in Awake, before any Start looks up GameManager by name. It spawns the prefab only when no
 * such object exists and renames the clone so that lookup finds it.
 */
using UnityEngine;

public class GameManagerInstantiate : MonoBehaviour {
	public Transform prefabGameManager;
	private GameManagerScript gameManager;
	// Use this for initialization
	void Awake () {
		initiateGameManager ();
	}
	
	private void initiateGameManager(){
	if(GameObject.Find ("GameManager")==null){
			Transform gmtr=((Transform)Instantiate (prefabGameManager));
			gmtr.name="GameManager";
		}
		gameManager=GameObject.Find("GameManager").GetComponent<GameManagerScript>();
	}
}
