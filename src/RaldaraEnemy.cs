/*
 * Gives an enemy a body of ragdoll parts that stay inert while it stands: the part colliders are
 * off and kinematic, and the root body is free. A contact on colliderToHit kills it. The kill
 * switches off the standing colliders, freezes the root and hands the parts to physics.
 */
using UnityEngine;

public class RaldaraEnemy : GenericEnemy
{
	public Collider colliderToHit;
	public Collider colliderToStand;
	public GameObject[] enemyParts;
	// Use this for initialization
	void Start ()
	{
		changeRagdollState(false);
		transform.rigidbody.isKinematic = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	protected void changeRagdollState(bool isEnabled)
	{
		for (int i = 0; i < enemyParts.Length; ++i)
		{
			changeStateGameObject(enemyParts[i], isEnabled);
		}
	}
	
	protected void changeStateGameObject(GameObject enemyPart, bool isEnabled)
	{
		Debug.Log("Changing state: " + isEnabled);
		// Enabled parts get physics and solid colliders. Disabled parts become kinematic, with
		// colliders off and set as triggers. A part without a rigidbody only has its collider
		// toggled, but every part needs a collider.
		if (enemyPart.rigidbody != null)
		{	
			enemyPart.rigidbody.isKinematic = !isEnabled;
		}
		enemyPart.collider.enabled = isEnabled;
		enemyPart.collider.isTrigger = !isEnabled;
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (collision.contacts[0].thisCollider == colliderToHit)
		{
			Debug.Log("KILLED: " + collision.gameObject.name);
			killEnemy();
		}
	}
	
	protected override void enemyKilledInternal ()
	{
		colliderToHit.enabled = false;
		if (colliderToStand != null)
		{
			colliderToStand.enabled = false;
		}
		rigidbody.isKinematic = true;
		changeRagdollState(true);
	}
}
