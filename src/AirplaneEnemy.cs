/*
 * Controls one bomber plane in a squadron. The plane stays kinematic until it is shot. When it
 * passes moveMinX unharmed and belongs to a fraction other than the player's, it counts as a
 * failure and drops its bomb. Killing it removes the bomb, hands the plane to physics with a
 * downward push that makes it tumble, starts smoke, plays the squadron's broken effect and turns
 * its collider into a trigger. Ground contact then explodes it and later removes the squadron.
 */
using UnityEngine;
using System.Collections;

public class AirplaneEnemy : GenericEnemy
{
	public Collider colliderToHit;
	public ParticleEmitter smokeEmitter;
	public GameObject explosion;
	protected GameObject currentExpl;
	private bool destroyed = false;
	private bool thrown = false;
	public AudioClip finalDestrucionSound;
	
	protected float maxVal = 10f;
	protected float explosionTimeout = 1f;
	
	private float xmin;
	
	private GameEngineParatroopers gameEngine;
	private GameManagerScript gameManager;
	
	private Transform capsule;
	
	// Use this for initialization
	void Start ()
	{
		rigidbody.isKinematic = true;
		GameObject mainCamera = GameObject.Find("Main Camera");
		xmin = mainCamera.GetComponent<RaldaraCameraControl>().moveMinX;
		gameEngine = mainCamera.GetComponent<GameEngineParatroopers>();
		gameManager = GameManagerScript.getGameManager();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The thrown flag makes this check fire only once per plane.
		if (transform.position.x < xmin && !destroyed && !thrown && !isKilled)
		{
			Debug.Log("Has airplane to destroy");
			thrown = true;
			if (getFraction() != gameManager.getCurrentFraction())
			{
				gameEngine.addFailed(getFraction());
				//2. Drop bomb:
				Transform bomb = transform.Find("AirplaneBomb");
				if (bomb != null)
				{
					capsule = bomb.Find("Capsule");
					// The bomb's capsule collider stays off for one second after release, then
					// enableCollider switches it back on.
					capsule.collider.enabled = false;
					//3. Turn rigidboby
					bomb.gameObject.rigidbody.isKinematic = false;
					// The bomb is pushed down and along the plane's backward axis, then detached
					// so it falls on its own.
					Vector3 dir = transform.TransformDirection(-Vector3.forward);
					bomb.gameObject.rigidbody.AddForce(-100 * Vector3.up + 500 * dir);
					bomb.parent = null;
					StartCoroutine(enableCollider());
				}
			}
		}
	}
	
	IEnumerator enableCollider ()
	{
		yield return new WaitForSeconds(1f);
		capsule.collider.enabled = true;
	}
	
	void OnCollisionEnter (Collision collision)
	{
		Debug.Log("Collision entered");
		// Only contacts on colliderToHit kill the plane.
		if (collision.contacts[0].thisCollider == colliderToHit)
		{
			killEnemy();
		}
	}
	
	void OnTriggerEnter (Collider collider)
	{
		// After a kill the plane's collider is a trigger, so ground contact arrives here.
		if (collider.gameObject.GetComponent<ParatrooperGroundCollider>() != null)
		{
			Debug.Log("Colliding with groud");
			destroyAirplane();
		}
	}
	
	public void destroyAirplane ()
	{
		if (!destroyed)
		{
			if (transform.parent != null)
			{
				// The parent squadron object is removed after 2 s, one second after the explosion
				// stops emitting.
				Destroy(transform.parent.gameObject, 2 * explosionTimeout);
			}
			currentExpl = (GameObject)Instantiate(explosion, transform.position, Quaternion.identity);
			currentExpl.transform.parent = transform;
			StartCoroutine(endExplosion());
			destroyed = true;
            playSound(finalDestrucionSound);
		}
	}
	
	IEnumerator endExplosion ()
	{
		yield return new WaitForSeconds(explosionTimeout);
		currentExpl.particleEmitter.emit = false;
	}
	
	protected override void enemyKilledInternal ()
	{
		Debug.Log("Turning rigidbody");
		Transform bomb = transform.Find("AirplaneBomb");
		if (bomb != null)
		{
			capsule = bomb.Find("Capsule");
			Destroy(bomb.rigidbody);
			Destroy(capsule.gameObject);
		}
		rigidbody.isKinematic = false;
		
		// randZ lies between -10 and 10; a value of 0.25 gives 5. Pushing at a point 5 units back
		// in x and randZ off in z makes the plane spin as it falls.
		float randZ = maxVal - UnityEngine.Random.value * 2 * maxVal;
		rigidbody.AddForceAtPosition(-Vector3.up * 100000, transform.position - new Vector3(5, 0, randZ));
		
		if (smokeEmitter != null)
		{
			smokeEmitter.emit = true;
		}
		
		// The first kill in a squadron plays its broken sound and removes its AiplanesEskadra;
		// later kills find none.
		AiplanesEskadra eskadra = transform.parent.GetComponent<AiplanesEskadra>();
		if (eskadra != null)
		{
			eskadra.playBroken();
		}
		collider.isTrigger = true;
		Destroy(eskadra);
	}
}
