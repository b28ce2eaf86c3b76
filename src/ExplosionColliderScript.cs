/*
 * Acts as the trigger volume of an explosion. Once moveObjects is set, it pushes each rigidbody
 * inside it away from the centre, kills the enemies it touches and drains energy objects. The
 * force falls off linearly with distance, relative to half the collider's x scale, and addedObjs
 * stops any rigidbody from being handled twice.
 */
using UnityEngine;
using System.Collections;

public class ExplosionColliderScript : MonoBehaviour {
    private ArrayList addedObjs;
    public bool moveObjects;
    public float explosionStrength = 10000.0f;
    // Use this for initialization

    void Start() {
        addedObjs = new ArrayList();
        // Starts inactive; GenericWeapon sets moveObjects when the weapon explodes.
        moveObjects = false;
    }

    void OnTriggerStay(Collider collider) {
        if (!moveObjects) {
            return;
        }
        GameObject collidedObj = collider.gameObject;
        // Objects tagged Weapon are never affected.
        if (collidedObj.tag == "Weapon") {
            return;
        }
        if (collider.attachedRigidbody != null && !addedObjs.Contains(collider.attachedRigidbody )) {
            Vector3 closestPoint = collider.ClosestPointOnBounds(transform.position);
            float dist = Vector3.Distance(closestPoint, transform.position);
            // For example, localScale.x 4 gives a radius of 2; a body 0.5 away gets (1 - 0.25) *
            // strength, which is 75% of explosionStrength, and anything at 2 or beyond gets
            // nothing.
            float hitForceFactored = (1.0f - Mathf.Clamp01(dist / (transform.localScale.x / 2))) * explosionStrength;
            Vector3 forceDirection = (closestPoint - transform.position).normalized * hitForceFactored;
            // A body whose closest point is the centre has no direction away from it, so it is
            // pushed straight up instead.
            if (forceDirection == Vector3.zero) {
                forceDirection = Vector3.Scale (Vector3.up, new Vector3(hitForceFactored,hitForceFactored,hitForceFactored));
            }
            GameObject rigidGO = collider.attachedRigidbody.gameObject;
            GenericEnemy enemy = null;
            Transform colTransform = null;
            // A hit on the part named s1_body is traced to the GenericEnemy on its parent.
            // Otherwise the enemy is looked up on the rigidbody's own object, and its s1_body
            // child is found so the force goes to that part.
            if (rigidGO.name == "s1_body") {
                enemy = rigidGO.transform.parent.GetComponent<GenericEnemy>();
                colTransform = rigidGO.transform;
            } else {
                enemy = collider.attachedRigidbody.gameObject.GetComponent<GenericEnemy>();
            }
            if (enemy != null && !enemy.wasKilled()) {
                if (colTransform == null) {
                    colTransform = collider.attachedRigidbody.gameObject.transform.Find("s1_body");
                }
                enemy.killEnemy();

                if (colTransform != null) { // add force to one of the enemy's rigidbodies
                    colTransform.rigidbody.AddForce(forceDirection);
                    addedObjs.Add (colTransform.rigidbody);
                }
            }
            
            if (collider.gameObject!=null&&collider.attachedRigidbody!=null) {
                EnergyObject eo = collider.attachedRigidbody.gameObject.GetComponent<EnergyObject>();
                if (eo != null) {
                    // The energy damage is one hundredth of the scaled force. The rigidbody joins
                    // addedObjs in this same pass, so this damage is applied once per body.
                    hitForceFactored/=100;
                    eo.decreaseEnergy(hitForceFactored);
                }
            }


            // This is checked again because the s1_body rigidbody may have just been added above,
            // which keeps it from being pushed twice.
            if (collider.attachedRigidbody != null && !addedObjs.Contains(collider.attachedRigidbody)) {
                collider.attachedRigidbody.AddForce(forceDirection);
                addedObjs.Add (collider.attachedRigidbody);
            }
        }
    }

    
}
