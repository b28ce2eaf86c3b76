/*
 * Cleans up whatever reaches the ground. A body part removes its whole paratrooper and records a
 * miss for that paratrooper's side if it was not shot. A parachute removes its parent, and an
 * airplane is told to destroy itself.
 */
using UnityEngine;

public class ParatrooperGroundCollider : MonoBehaviour
{
	//Reference to game engine
	private GameEngineParatroopers gameEngine;
	//Reference to game manager
	private GameManagerScript gameManager;

	public ParatrooperGroundCollider() {
		
	}

	void Start() {
		// The engine must sit on the object named Main Camera.
		gameEngine = GameObject.Find("Main Camera").GetComponent<GameEngineParatroopers>();
		gameManager = GameManagerScript.getGameManager();
	}

	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "BodyPart")		{
			if(collision.gameObject.transform.parent != null) {
				GameObject paratrooper = collision.gameObject.transform.parent.gameObject;
				RaldaraParatrooper paratrooperEnemy = paratrooper.GetComponent("RaldaraParatrooper") as RaldaraParatrooper;
				if(!paratrooperEnemy.wasKilled())
				{
					gameEngine.addFailed(paratrooperEnemy.getFraction());
				}
				
				// Destroys the grandparent of the body part, which is the object holding the
				// paratrooper.
				GameObject.Destroy(paratrooper.transform.parent.gameObject);
			} else {
				GameObject.Destroy(collision.gameObject);
			}
		} else  if(collision.gameObject.tag == "Parachute")	{
			if(collision.gameObject.transform.parent != null) {
				GameObject.Destroy(collision.gameObject.transform.parent.gameObject);
			} else {
				GameObject.Destroy(collision.gameObject);
			}
		} else if(collision.gameObject.tag == "Airplane") {
			AirplaneEnemy airplaneEnemy = collision.gameObject.GetComponent("AirplaneEnemy") as AirplaneEnemy;
			airplaneEnemy.destroyAirplane();
		}
	}	
}
