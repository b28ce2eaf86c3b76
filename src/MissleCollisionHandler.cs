/*
 * Makes the GenericWeapon on the same object explode when the object collides.
 */
using UnityEngine;

public class MissleCollisionHandler : MonoBehaviour {

    void OnCollisionEnter(Collision collision) {
        
        GenericWeapon gw = transform.GetComponent<GenericWeapon>();
        gw.doDestroy();

    }
}
