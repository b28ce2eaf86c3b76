/*
 * Projectile behaviour that explodes after a timeout or when something calls doDestroy. Exploding
 * spawns the explosion effect, arms the child Collider's ExplosionColliderScript with hitStrength,
 * freezes the body and removes the model or removes the collider, plays the sound if the game
 * manager allows it, and returns the camera to the player. The object is also destroyed when it
 * falls below minY.
 */
using UnityEngine;
using System.Collections;

public class GenericWeapon : MonoBehaviour {

    public int id;
    public GameObject explosionPrefab;

    public AudioClip explosionSound;

    private bool destroyed = false;
    private GameObject explosion;
    private Transform colliderTransform;
    public float destoryTimeout = 4;
    public float timeExplosion = 0.5f;
    public float meshDestroyTimeout = 0.1f;

    public float hitStrength = 1000;
    private float minY = -10;

    public bool autoDestroy;

    private GameManagerScript gameManager;




    // Use this for initialization
    void Start() {
        // Projectiles marked autoDestroy start their countdown at once; the others wait for
        // startShoot.
        if (autoDestroy) {
            startShoot();
        }

    }

    public virtual void startShoot() {
        // A timeout of -1 turns off the timed explosion.
        if (destoryTimeout != -1) {
            StartCoroutine(destroyWeapon());
        }
    }

    // Update is called once per frame
    void Update () {
	
        if (transform.position.y < minY) {
            Destroy(gameObject);
        }
	}

    protected IEnumerator destroyWeapon() {

        yield return new WaitForSeconds(destoryTimeout);
        doDestroy();



    }

    public virtual void doDestroy() {
        // The destroyed flag makes the explosion happen only once, even if both the timeout and a
        // collision call doDestroy.
        if (!destroyed) {
            destroyed = true;
            showExplosion();
            if (meshDestroyTimeout >= 0) {
                // The object lives for two explosion durations so the effect can play out; with a
                // negative meshDestroyTimeout it is not destroyed here.
                Destroy(gameObject, 2 * timeExplosion);
            }
            GameObject camera = GameObject.Find("Main Camera");
            camera.GetComponent<RaldaraCameraControl>().showPlayer();

        }
    }

    private void enableCollider(float strength) {

        colliderTransform = transform.Find("Collider");
        if (colliderTransform != null) {
            GameObject collider = colliderTransform.gameObject;
            ExplosionColliderScript ecc = collider.GetComponent<ExplosionColliderScript>();
            ecc.explosionStrength = strength;
            ecc.moveObjects = true;
            // The collider size grows with strength; for example, strength 1000 gives 0.3125,
            // which is then divided by the weapon's own x scale because the child collider
            // inherits that scale.
            float scale = strength / 3200.0f;
            scale /= transform.localScale.x;
            collider.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    protected virtual void showExplosion() {
        explosion = (GameObject)Instantiate(explosionPrefab, transform.position, transform.rotation);
        enableCollider(hitStrength);
        Destroy(explosion, 2 * timeExplosion);

        GameObject renderModel = transform.Find ("Model").gameObject;

        // With a non-negative meshDestroyTimeout, the body is frozen and the model is removed
        // after that delay; otherwise only the explosion collider is removed, after timeExplosion.
        if (meshDestroyTimeout >= 0) {
            rigidbody.isKinematic = true;
            Destroy(renderModel, meshDestroyTimeout);
        }
        else if (colliderTransform!=null) {
            Destroy(colliderTransform.gameObject, timeExplosion);
        }

        if (explosionSound != null) {
            gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
            if (audio != null && gameManager.shouldPlaySound()) {
                audio.clip = explosionSound;
                audio.Play();
            }
        }

        StartCoroutine(endEmission());
    }

    private IEnumerator endEmission() {
        yield return new WaitForSeconds(timeExplosion);
        if (explosion != null) {
            // Emission stops after timeExplosion, and the explosion object itself is destroyed at
            // twice that time.
            explosion.particleEmitter.emit = false;
        }

    }


    public void setForce(float force) {
        hitStrength = force;
    }

}
