/*
 * Turns an enemy's head about its local y axis toward a tracked weapon while the enemy is alive.
 * The target angle grows with distance up to minDistance and is capped at maxTurn; its sign
 * depends on which side the weapon is on. The head eases toward that angle each frame, and back to
 * 0 when there is no weapon within the watch distance or the enemy is dead.
 */
using UnityEngine;

public class EnemyHead : MonoBehaviour
{
	private GameObject weapon;
	private RaldaraEnemy enemy;
	private float watchDistance = 20f;
	private float watchDistanceRandom = 10f;
	public bool smoothLook = true;
	private float watchSpeed = 1f;
	private float minDistance = 4f;
	private float maxTurn = 50f;

	void Start () 
	{
		// watchDistance ends up between 15 and 25.
		watchDistance += watchDistanceRandom * (Random.value - 0.5f);
		enemy = transform.parent.GetComponent<RaldaraEnemy> ();
	}
	void Update () 
	{
		float turn = 0;
		if (weapon != null && !enemy.wasKilled()) 
		{
			float distance = Vector3.Distance(transform.position, weapon.transform.position);
			if (distance < watchDistance) 
			{
				// Example: a distance of 2 gives 2/4 = 0.5, so 25 degrees; with the weapon at
				// greater x it becomes -25.
				distance /= minDistance;
				if (distance > 1)
				{
					distance = 1;
				}
				distance *= maxTurn;
				if (weapon.transform.position.x > transform.position.x)
				{
					distance *= (-1);
				}
				turn = distance;
			}
		}
		// LerpAngle with deltaTime times watchSpeed moves only part of the way each frame.
		transform.localRotation =
			Quaternion.Euler(new Vector3(0,
				Mathf.LerpAngle(transform.localRotation.eulerAngles.y, turn, Time.deltaTime * watchSpeed),
				0));
	}

	public void trackWeapon (GameObject w)
	{
		weapon = w;
	}
}
