using UnityEngine;

public class Bullit : MonoBehaviour {
	public enum TypeBullet { Hero, Enemy };
	public TypeBullet typeBullet;
	public int damage = 1;

	void OnTriggerEnter2D(Collider2D coll) {
		// A shell hurts only the other side: the hero's shells hit enemies, the enemies' shells
		// hit the hero.
		if (typeBullet == TypeBullet.Hero && coll.gameObject.CompareTag ("Enemy")) {
			coll.GetComponent<Enemy> ().GetHit (damage);
			Destroy (gameObject);
		}
		if (typeBullet == TypeBullet.Enemy && coll.gameObject.CompareTag ("Hero")) {
			coll.GetComponent<Hero> ().GetHit (damage);
			Destroy (gameObject);
		}
	}
}
