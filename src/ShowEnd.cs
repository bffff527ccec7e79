/*
 * End-of-game trigger that shows the win and thank-you texts when the hero arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowEnd : MonoBehaviour {
	public Text youWinText;
	public Text thankText;

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.CompareTag ("Hero")) {
			youWinText.gameObject.SetActive (true);
			thankText.gameObject.SetActive (true);
		}
	}
}
