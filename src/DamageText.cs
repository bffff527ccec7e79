using UnityEngine;

public class DamageText : MonoBehaviour {
	Vector3 target;
	float startPositionY;
	float speed = 0.5f;
	float waveHeight = 0.5f;

	void Start () {
		startPositionY = transform.position.y;

		target = new Vector3 (transform.position.x, transform.position.y + waveHeight, transform.position.z);
	}

	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);

		// Rises waveHeight (0.5) at 0.5 units per second, so the text lives about one second
		// before it is destroyed.
		if (transform.position.y >= startPositionY + waveHeight) {
			Destroy (gameObject);
		}

		if (transform.position.y <= startPositionY) {
			target.y += waveHeight;
		}
	}
}
