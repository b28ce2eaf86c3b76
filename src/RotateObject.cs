using UnityEngine;

public class RotateObject : MonoBehaviour
{
	//Timeout before start movign
	public float timeout = 3;
	//Global speed of movement towards destPos
	public float speed = 1;
	// Destination rotation
	public float destRotation = 43;
	public RotateObject() {
	
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time > timeout ) {
			transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, Mathf.LerpAngle(transform.rotation.eulerAngles.y, destRotation, Time.deltaTime * speed), transform.rotation.eulerAngles.z));
		} 
	}
}
