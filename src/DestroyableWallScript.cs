/*
 * A wall that turns into fragments when its energy runs out. onDestroy swaps the intact child
 * named Wall for destroyedPrefab at the same pose and scale. It then freezes the wall's own body,
 * gives each fragment the wall's velocity and asks the Main Camera to refresh its rigidbodies.
 */
using UnityEngine;

public class DestroyableWallScript : EnergyObject
{
	public GameObject destroyedPrefab;
	
	// Use this for initialization
	void Start ()
	{
		initEnergy();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	protected override void onDestroy ()
	{
		//1.Change wall to destroyed wall
		GameObject intact = transform.Find("Wall").gameObject;
		Vector3 pos = intact.transform.position;
		Quaternion rot = intact.transform.rotation;
		
		Vector3 v = base.gameObject.rigidbody.velocity;
		
		Vector3 prevScale = transform.localScale;
		
		Destroy(intact);
		base.gameObject.rigidbody.isKinematic = true;
		GameObject newDest = (GameObject) Instantiate(destroyedPrefab, pos, rot);
		
		newDest.transform.parent = transform;
		
		// Scales the fragments by the wall's local scale: a wall scale of (2,1,1) on a prefab of
		// (1,1,1) gives (2,1,1).
		newDest.transform.localScale = Vector3.Scale(newDest.transform.localScale, prevScale);
		
		Rigidbody[] rigidbodies = newDest.GetComponentsInChildren<Rigidbody>();
		
		for (int i = 0; i < rigidbodies.Length; ++i)
		{
			rigidbodies[i].velocity = v;
		}
		
		// Called last, once the fragment rigidbodies are in place.
		notifyRigidbodiesChanged();
	}
	
	protected void notifyRigidbodiesChanged ()
	{
		RaldaraCameraControl mainCamera = GameObject.Find("Main Camera").GetComponent<RaldaraCameraControl>();
		mainCamera.updateRigidbodies();
	}
}
