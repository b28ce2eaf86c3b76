/*
 * Spawns a projectile through the shared weapon path, then sets its rotation to identity and
 * detaches it from any parent.
 */
using UnityEngine;

public class RaldaraAirplaneShooter : Shooter {

	private Quaternion destRot;

    void Start() {
        initCameraControl();
    }

    void Update() {
    }

    protected override void startShoot() {
		GameObject newGrenade = instantiateWeapon();
		newGrenade.transform.rotation = Quaternion.identity;
        newGrenade.transform.parent = null;
	}
}
