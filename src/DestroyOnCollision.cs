/*
 * On collision, the base class's handling runs first. An object with a GenericWeapon then has its
 * velocity zeroed (non-kinematic bodies only), is destroyed, and reports true; without a weapon it
 * reports false.
 */
using UnityEngine;

public class DestroyOnCollision : DontGoThroughThings {

	void Awake() {
		init();
	}
	
	void FixedUpdate() {
	
		handleFixedUpdate();

	}
	
	protected override bool handleCollisionFound(RaycastHit hitInfo, Vector3 movementThisStep, float movementMagnitude){
		base.handleCollisionFound(hitInfo,movementThisStep,movementMagnitude);
		Debug.Log ("Collision found called destroy");
			
		GenericWeapon gw=GetComponent<GenericWeapon>();
		if(gw!=null){
			if(!myRigidbody.isKinematic){
				myRigidbody.velocity=Vector3.zero;
			}
			gw.doDestroy();
			return true;
		}
		return false;
	}
}
