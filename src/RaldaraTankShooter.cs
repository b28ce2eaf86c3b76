/*
 * Fires a projectile turned in the xy-plane to match the throw direction. It also sets that same
 * angle as the barrel's target, which Update eases toward every frame.
 */
using UnityEngine;

public class RaldaraTankShooter : Shooter {
	public GameObject barrel;
	
	private Quaternion destRot;
	private float lookDist = 100.0f;
	private float barrelSpeed = 3.0f;
	
	void Start () {
		this.destRot = barrel.transform.rotation;
        initCameraControl();
	}

	void Update () {
		// Each frame covers a deltaTime * barrelSpeed share of the remaining turn; 0.02 s gives
		// 0.06.
		barrel.transform.rotation = Quaternion.Lerp (barrel.transform.rotation, destRot, Time.deltaTime * barrelSpeed);
	}

	protected override void startShoot() {
        GameObject newGrenade = instantiateWeapon();
        // The rotation from +x to the direction keeps only its z angle, so (1,1,0) yields 45
        // degrees for both the projectile and the barrel.
        Quaternion rot = Quaternion.FromToRotation(new Vector3(1, 0, 0), throwDirection.normalized);
        newGrenade.transform.rotation = Quaternion.Euler(0f, 0f, rot.eulerAngles.z);
		
        updateBarrelAngle(throwDirection);
	}

    public void updateBarrelAngle(Vector3 direction) {
        Quaternion rot = Quaternion.FromToRotation(new Vector3(1, 0, 0), direction.normalized);
        destRot = Quaternion.Euler(0, 0, rot.eulerAngles.z);
    }
}
