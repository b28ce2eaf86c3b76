/*
 * A parachute that, when struck by an object tagged Weapon, changes its drag and mass, destroys
 * its parent after a delay and kills the linked paratrooper.
 */
using UnityEngine;

public class ParachuteScript : MonoBehaviour {
    public GameObject soldier;
    private float destTimeout = 5;
    // Use this for initialization
    void Start () 
	{

    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnCollisionEnter(Collision collision) 
	{
        // Only the first contact point is checked to find out what hit the parachute.
        Collider collider = collision.contacts[0].otherCollider;
        if (collider.gameObject.tag.Equals("Weapon")) 
		{
            rigidbody.drag = 1;
            rigidbody.mass = 50;
            Destroy(transform.parent.gameObject, destTimeout);
            if (soldier != null) 
			{
                RaldaraParatrooper ep = soldier.GetComponent<RaldaraParatrooper>();
                ep.killEnemy();
            }
        }
    }
}
