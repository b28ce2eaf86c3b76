/*
 * Empty camera component with no state and no per-frame behaviour.
 */
using UnityEngine;

public class GranadierCameraScript : MonoBehaviour
{
	
	public GranadierCameraScript () {
	}	

	#region base methods
	
	void Start() {
	}
	
	void Update() {
	}
	
	#endregion
}
