/*
 * A car that breaks apart when its energy runs out. initEnergy sets it up at Start, and onDestroy
 * scatters the wheels and lifts the body.
 */
using UnityEngine;

public class DestroyableCar : EnergyObject
{
	public GameObject[] wheels;
	public GameObject karoseria;
	
	private float wheelsForceStrength = 500f;
	private float karoseriaForceStrength = 50000f;
	
	// Use this for initialization
	void Start ()
	{
		initEnergy();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	protected override void onDestroy()
	{
		Debug.Log("ON CAR DESTROY");
		//1. Turn on physics for wheels
		for (int i = 0; i < wheels.Length; ++i)
		{
			// Each wheel gets a new rigidbody of mass 10 and drag 0.5 and is pushed along its own
			// right axis.
			Vector3 dir = wheels[i].transform.TransformDirection(Vector3.right);
			Rigidbody rb = wheels[i].AddComponent<Rigidbody>();
			rb.mass = 10;
			rb.drag = 0.5f;
			wheels[i].rigidbody.AddForce(dir * wheelsForceStrength);
		}
		//2. Add rigidbody to karoseria
		float m = rigidbody.mass;
		float d = rigidbody.drag;
		Destroy(rigidbody);
		Rigidbody rbKaroseria = karoseria.AddComponent<Rigidbody>();
		rbKaroseria.mass = m;
		rbKaroseria.drag = d;
		rbKaroseria.AddForce(Vector3.up * karoseriaForceStrength);
	}
}
