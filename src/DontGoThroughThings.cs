using UnityEngine;

/*
 * Keeps a fast body from passing through thin colliders between two physics steps: when the body
 * moved further than its own smallest extent, a ray is cast over that movement, and a collider that
 * it crossed is handled in handleCollisionFound (by default, the body is put back at the hit point).
 */
public class DontGoThroughThings : MonoBehaviour {
	protected Rigidbody myRigidbody;
	protected Vector3 previousPosition;
	protected float minimumExtent;

	protected void init() {
		myRigidbody = rigidbody;
		previousPosition = transform.position;
		Vector3 extents = collider.bounds.extents;
		minimumExtent = Mathf.Min(Mathf.Min(extents.x, extents.y), extents.z);
	}

	protected void handleFixedUpdate() {
		Vector3 movementThisStep = transform.position - previousPosition;
		float movementMagnitude = movementThisStep.magnitude;
		if (movementMagnitude > minimumExtent) {
			RaycastHit hitInfo;
			if (Physics.Raycast(new Ray(previousPosition, movementThisStep), out hitInfo, movementMagnitude)
				&& !hitInfo.collider.isTrigger && hitInfo.collider.attachedRigidbody != myRigidbody) {
				handleCollisionFound(hitInfo, movementThisStep, movementMagnitude);
			}
		}
		previousPosition = transform.position;
	}

	protected virtual bool handleCollisionFound(RaycastHit hitInfo, Vector3 movementThisStep, float movementMagnitude) {
		transform.position = hitInfo.point;
		return true;
	}
}
