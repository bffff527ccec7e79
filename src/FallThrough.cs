/*
 * Kill zone that hits the hero for 100, which is above the reachable health.
 */
using UnityEngine;

public class FallThrough : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.CompareTag ("Hero")) {
			coll.GetComponent<Hero> ().GetHit (100);
		}
	}
}
