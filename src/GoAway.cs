using UnityEngine;

public class GoAway : MonoBehaviour
{
	//Global speed of movement towards destPos
	public float speed = 3;
	//Target Plane, to which go away
	public Transform targetObj;
	//Max dist from current pos
	public float maxDist = 100f;
	//Timeout before start movign
	public float timeout;
	//Seconds before flying away on second
	public float secondTimeout = 11f;
	//Additional vector to add to direction ()
	public Vector3 moveDirModifier = new Vector3(0,-1,0);
	//Away distance multiplicator
	public float awayModifier = 1.5f;
	//Indication will direction can be updated during run
	public bool updateDest = false;

	private bool goAway = false;
	private Vector3 destPos; 
	private Vector3 destPos2; 
	private Vector3 initialDir; 

	void Start () {
		calculateDest();
		initialDir = transform.position - targetObj.position;
	}

	void calculateDest() {
		destPos =  transform.position - targetObj.position + moveDirModifier;
		destPos = destPos.normalized * maxDist;
		destPos2 = targetObj.position + awayModifier * destPos;
		destPos += targetObj.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time > secondTimeout ) {
			transform.position = Vector3.Lerp(transform.position, destPos2 , Time.deltaTime*speed);
		} else
		if(Time.time > timeout ) {
			transform.position = Vector3.Lerp(transform.position, destPos , Time.deltaTime*speed);
		} else if(updateDest) {
			calculateDest();
			transform.position = targetObj.position + initialDir;
		}
	}
}
