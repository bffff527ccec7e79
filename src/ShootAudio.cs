/*
 * Removes the one-shot sound object once its clip has finished playing.
 */
using UnityEngine;

public class ShootAudio : MonoBehaviour {

	void Start () {
		Destroy (this.gameObject, this.gameObject.GetComponent<AudioSource>().clip.length);
	}
}
