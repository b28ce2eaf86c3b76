using UnityEngine;

/*
 * Pinch zoom of the battle's view mode. While two fingers touch, spreading them brings the camera
 * closer (a smaller destDistanceModifier) and pinching them moves it away, within the level's
 * bounds; the camera control eases toward that value in updateDistance.
 */
public class CameraZoomPinch {
	private RaldaraCameraControl cameraControl;
	private float lastFingersDistance = -1f;

	public CameraZoomPinch(RaldaraCameraControl control) {
		cameraControl = control;
	}

	// Returns true while two fingers zoom, so the caller does not pan the camera by drag.
	public bool handleUpdatePinchZoom() {
		Touch[] touches = Input.touches;
		if (touches.Length < 2 || touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled
			|| touches[1].phase == TouchPhase.Ended || touches[1].phase == TouchPhase.Canceled) {
			lastFingersDistance = -1f;
			return false;
		}
		float fingersDistance = Vector2.Distance(touches[0].position, touches[1].position);
		if (lastFingersDistance > 0 && fingersDistance > 0) {
			cameraControl.destDistanceModifier = Mathf.Clamp(cameraControl.destDistanceModifier * lastFingersDistance / fingersDistance,
				cameraControl.minLevelDistanceModifier, cameraControl.maxLevelDistanceModifier);
		}
		lastFingersDistance = fingersDistance;
		return true;
	}
}
