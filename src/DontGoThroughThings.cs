using UnityEngine;

/*
 * Keeps a fast body from passing through thin colliders between two physics steps: when the body
 * moved further than its own smallest extent, a ray is cast over that movement, and the nearest collider
 * it crossed, neither a trigger nor the body's own, is handled in handleCollisionFound (by default, the
 * body is put back at the hit point).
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
			RaycastHit nearest = new RaycastHit();
			foreach (RaycastHit hitInfo in Physics.RaycastAll(new Ray(previousPosition, movementThisStep), movementMagnitude)) {
				if (!hitInfo.collider.isTrigger && hitInfo.collider.attachedRigidbody != myRigidbody
					&& (nearest.collider == null || hitInfo.distance < nearest.distance)) nearest = hitInfo;
			}
			if (nearest.collider != null) {
				handleCollisionFound(nearest, movementThisStep, movementMagnitude);
			}
		}
		previousPosition = transform.position;
	}

	protected virtual bool handleCollisionFound(RaycastHit hitInfo, Vector3 movementThisStep, float movementMagnitude) {
		transform.position = hitInfo.point;
		return true;
	}
}
