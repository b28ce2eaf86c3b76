/*
 * A paratrooper hanging from a parachute by fixed joints on both hands. Its parts move under
 * physics from the start but collide only as triggers. Only a hit from a Weapon-tagged object on
 * colliderToHit kills it. The kill makes the parts solid with a set mass and drag, frees both
 * hands from the parachute and removes the whole parent object 30 s later.
 */
using UnityEngine;

public class RaldaraParatrooper : RaldaraEnemy
{
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject parachute;
	
	private float defaultMass = 100f;
	private float defaultDrag = 1f;
	
	private float destTimeout = 30f;
	
	// Use this for initialization
	void Start ()
	{
		// Unlike the base Start, parts begin with physics on; their colliders then stay triggers
		// until the kill.
		changeRagdollState(true);
		transform.rigidbody.isKinematic = false;
		for (int i = 0; i < enemyParts.Length; ++i)
		{
			enemyParts[i].collider.enabled = true;
			enemyParts[i].collider.isTrigger = true;
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (collision.contacts[0].thisCollider == colliderToHit
			&& collision.contacts[0].otherCollider.gameObject.tag == "Weapon")
		{
			killEnemy();
		}
	}
	
	protected override void onEnemyKilled ()
	{
		// The base kill runs first, which counts the kill and turns the ragdoll on, before the
		// parts get their mass and drag.
		base.onEnemyKilled();
		for (int i = 0; i < enemyParts.Length; ++i)
		{
			enemyParts[i].collider.isTrigger = false;
			enemyParts[i].collider.rigidbody.mass = defaultMass;
			enemyParts[i].collider.rigidbody.drag = defaultDrag;
		}
		parachute.rigidbody.drag = 1f;
		FixedJoint fj;
		fj = leftHand.GetComponent<FixedJoint>();
		// Removing the hand joints lets the body fall away from the parachute.
		Destroy(fj);
		fj = rightHand.GetComponent<FixedJoint>();
		Destroy(fj);
		
		Destroy(transform.parent.gameObject, destTimeout);
	}
}
