/*
 * Component that holds a level id alongside an audio clip, both set in the inspector.
 */
using UnityEngine;

public class LevelMusic : MonoBehaviour
{
	public int levelId;
	public AudioClip clip;
}
