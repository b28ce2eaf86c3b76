/*
 * Slides the object along world x at xSpeed units per second, leaving y and z unchanged.
 */
using UnityEngine;

public class RaldaraShipScript : MonoBehaviour
{
	public float xSpeed = 0.1f;
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = new Vector3(transform.position.x + xSpeed * Time.deltaTime, transform.position.y, transform.position.z);
	}
}
