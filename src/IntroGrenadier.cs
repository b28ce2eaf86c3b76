using UnityEngine;

public class IntroGrenadier : MonoBehaviour {
	//Timeout before grenade throw
	public float timeout = 1f;
	//Vector that represent shoot dir
	public Vector3 shootDir = new Vector3(0,10,30);

	//Used to prevent multiple-throw
	private bool thrown = false;

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		if(!thrown && Time.time > timeout) {
			thrown = true;
			RaldaraGrenadeThrow egt = this.GetComponent("RaldaraGrenadeThrow") as RaldaraGrenadeThrow;
			egt.shoot(shootDir);
		}
	}
}
