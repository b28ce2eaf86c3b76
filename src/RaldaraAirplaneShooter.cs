using UnityEngine;

public class RaldaraAirplaneShooter : Shooter {

	private Quaternion destRot;

    void Start() {
        initCameraControl();
    }

    void Update() {
    }

    protected override void startShoot() {
		GameObject newGranade = instantiateWeapon();
		newGranade.transform.rotation = Quaternion.identity;
        newGranade.transform.parent = null;
	}
}
