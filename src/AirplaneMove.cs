/*
 * Moves the object steadily to the right each frame. As it nears the camera's maximum x, it asks
 * the camera once to drift slowly back to its target. Once past that maximum, it jumps back to
 * where it started.
 */
using UnityEngine;

public class AirplaneMove : MonoBehaviour {
	public float speed;

	private Vector3 initialPosition;
	private float xmax;
	private bool needGoBack = false;
	private float moveDelta = 7.0f;    
    private RaldaraCameraControl cameraControl;

	void Start () {
		initialPosition = transform.position;
        cameraControl = GameObject.Find("Main Camera").GetComponent<RaldaraCameraControl>();

		xmax = cameraControl.moveMaxX;
	}
	
	// Update is called once per frame
	void Update () {
		// The flag makes the camera request fire once per pass, and the plane does not move on
		// that frame.
		if (transform.position.x > xmax - moveDelta && !needGoBack) {
            needGoBack = true;
            cameraControl.setCurrentState(RaldaraCameraControl.CameraState.SLOW_BACK_TO_TARGET);
        } else if (transform.position.x > xmax) {
			transform.position = initialPosition;
            needGoBack = false;
		} else {
            // The step is deltaTime * speed units while that stays below 1; for example, 0.02 s at
            // speed 10 moves 0.2.
            transform.position = Vector3.Lerp(transform.position, transform.position + Vector3.right, Time.deltaTime * speed);
		}
	}
}
