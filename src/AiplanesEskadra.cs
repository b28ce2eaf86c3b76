/*
 * Moves the object along the forward direction it faced at start, plays its audio if sound is on,
 * and can destroy itself after a timeout; playBroken swaps in the broken clip.
 */
using UnityEngine;

public class AiplanesEskadra : MonoBehaviour {
	public float speed;
	public AudioClip brokenClip;
	public float destroyTimeout = -1;

	private Vector3 initialPosition;
	private Vector3 dir;
	private GameManagerScript gs;

	// Use this for initialization
	void Start () {
		initialPosition = transform.position;
		dir = transform.TransformDirection(Vector3.forward);
		gs = GameManagerScript.getGameManager();
		if(gs.shouldPlaySound() && audio!=null) {
			audio.Play();
		}
		if(destroyTimeout!=-1) {
			GameObject.Destroy(gameObject, destroyTimeout);
		}
	}

	public void playBroken() {
		if(gs !=null && gs.shouldPlaySound() && audio!=null) {
			audio.Stop();
			audio.clip = brokenClip;
			audio.Play();
		}
	}

	// Update is called once per frame
	void Update () {
		// The step is dir*deltaTime*speed, so speed is in units per second while that factor stays
		// at most 1.
		transform.position = Vector3.Lerp(transform.position, transform.position + dir, Time.deltaTime * speed);
	}
}
