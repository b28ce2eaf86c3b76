/*
 * Base for all weapons. Subclasses must call initCameraControl, usually in Start, before shoot,
 * because shoot reads the camera and the game manager it fills in. shoot checks ammo, stores the
 * scaled throw direction, and hands off to the subclass's startShoot. Subclasses spawn through
 * instantiateWeapon, which pushes the projectile, starts its weapon script, plays the sound,
 * points the camera at it and has enemy heads track it.
 */
using UnityEngine;

public abstract class Shooter : MonoBehaviour {
    public int id;
    public GameObject grenadePrefab;
    public GameObject grenadeSpawnPoint;
    public float weaponThrowForce = 3000.0f;
    public float minAngle = 5.0f;
    public float maxAngle = 80.0f;
    public Vector3 cameraLocationDelta = Vector3.zero;
    public Quaternion cameraRotationDelta = Quaternion.identity;
    public Vector3 weaponShowDelta = new Vector3(5.0f, -5.0f, -12.0f);

    protected Vector3 throwDirection;
    protected RaldaraCameraControl cameraControl;
    
    public AudioClip shootSound;
    public int throwControlIndex; // Mark for easy iterating

    protected GameManagerScript gameManager;

    protected void initCameraControl() {
        cameraControl = GameObject.Find("Main Camera").GetComponent<RaldaraCameraControl>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
    }

    public void shoot(Vector3 direction) {
        // Ammo is checked only when the level limits it; otherwise shots are never refused.
        if (!cameraControl.levelHasLimitedAmmo() || gameManager.hasMoreCurrentAmmo()) {
            // Subclasses read this field. A direction of (0.6,0.8,0) at the default force of 3000
            // becomes (1800,2400,0).
            throwDirection = direction * weaponThrowForce;
            startShoot();
        } else {
            cameraControl.showNoMoreWeaponHint(true);
        }
    }

    protected abstract void startShoot();

    protected void playShootSound() {
        // Sound needs both an AudioSource on this object and the game's sound setting.
        if (audio != null && gameManager.shouldPlaySound()) {
            audio.clip = shootSound;
            audio.Play();
        }
    }

    protected GameObject instantiateWeapon() {
        // Position comes from the spawn point, but rotation comes from the shooter itself.
        GameObject newGrenade = Instantiate(grenadePrefab, grenadeSpawnPoint.transform.position, transform.rotation) as GameObject;
        newGrenade.rigidbody.AddForce(throwDirection);

        GenericWeapon script = newGrenade.GetComponent<GenericWeapon>();
        script.startShoot();

        playShootSound();
        cameraControl.followObject(newGrenade);
        
        enemiesSetWeapon(newGrenade);

        return newGrenade;
    }

    private void enemiesSetWeapon(GameObject newGrenade) {
        // Only active objects tagged Enemy are found, and every EnemyHead among their children is
        // told to track the new weapon.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++) {
            EnemyHead[] enemyHeads = enemies[i].GetComponentsInChildren<EnemyHead>();

            for (int j = 0; j < enemyHeads.Length; j++) {
                enemyHeads[j].trackWeapon(newGrenade);
            }
        }
    }
}
