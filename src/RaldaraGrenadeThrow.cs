/*
 * Shooting only plays this object's animation. The public throwGrenadeAnimationEvent spawns the
 * grenade and spins it about the negative z axis, using weaponThrowForce as torque.
 */
using UnityEngine;

public class RaldaraGrenadeThrow : Shooter {
    void Start() {
        initCameraControl();
    }

    void Update() {
    }

    public void throwGrenadeAnimationEvent() {
        GameObject newGrenade = instantiateWeapon();
        newGrenade.rigidbody.AddTorque(-Vector3.forward * weaponThrowForce);
    }

    protected override void startShoot() {
        if (gameObject == null) {
            Debug.Log("EMPTY GAME OBJECT");
        } else {
            gameObject.animation.Play();
        }
    }
}
