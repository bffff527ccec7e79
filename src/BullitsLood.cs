/*
 * Ammo pickup holding a random 5–25 shell count; destroys itself when the hero touches it.
 */
using UnityEngine;

public class BullitsLood : MonoBehaviour {
	public int count;

	void Start () {
		count = Random.Range(5, 26);
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.CompareTag ("Hero")) {
			Destroy(this.gameObject);
		}
	}
}
