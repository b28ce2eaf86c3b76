/*
 * Orbits this object around the bomb by a fixed small angle each frame and eases its distance from
 * the bomb from the starting value to destDistance, pinning its height to the bomb's.
 */
using UnityEngine;

public class bombScript : MonoBehaviour {

	public Transform bomb;
	float distance;
	public float destDistance = 10.0f;
	float currentTime;
	float currentAngle;
	public float distanceSpeedChange = 0.1f;
	public float approachSpeed = 1.0f;
	Vector3 dir;

	void Start () {
		distance = Vector3.Distance(bomb.position, transform.position);
		currentTime = 0.0f;
		dir = bomb.position - transform.position; 
	}
	void Update () {
		currentTime += Time.deltaTime * distanceSpeedChange;
		currentAngle = Mathf.Lerp (currentAngle, currentTime * 30.0f, distanceSpeedChange);
		// Lerp clamps currentTime at 1, so destDistance is reached after 1/distanceSpeedChange
		// seconds, e.g. 10 seconds at 0.1.
		float newDistance = Mathf.Lerp(distance, destDistance, currentTime);
		transform.RotateAround(bomb.position, Vector3.up, -0.04f);
		dir = bomb.position - transform.position;
		dir = dir.normalized * newDistance;
		Vector3  dest = bomb.position - dir;

		transform.position = new Vector3 (dest.x, bomb.position.y, dest.z);
		
	}
}
