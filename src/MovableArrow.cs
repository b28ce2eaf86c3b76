/*
 * Moves the object back and forth along its own forward axis, between moveDistance behind and
 * moveDistance ahead of its start. It eases into each end with a lerp and turns around once within
 * posDelta (0.5 units) of that end.
 */
using UnityEngine;

public class MovableArrow : MonoBehaviour {
	public float moveDistance=5.0f;
	public float speedMove=1.0f;
	private Vector3 minPos,maxPos,destPos;
	private bool forward;
	
	float posDelta=0.5f;
	// Use this for initialization
	void Start () {
		forward=true;
		Vector3 movementOffset=transform.TransformDirection(Vector3.forward)*moveDistance;
		minPos=transform.position-movementOffset;
		maxPos=transform.position+movementOffset;
	}
	
	// Update is called once per frame
	void Update () {
		if(forward){
			destPos=maxPos;
		}else{
			destPos=minPos;
		}
		transform.position=Vector3.Lerp(transform.position,destPos,Time.deltaTime*speedMove);
		if(Vector3.Distance(transform.position,destPos)<posDelta){
			forward=!forward;
		}
	}
}
