/*
 * Bobs the object up and down between its start height and 0.5 units above it, at 0.5 units per
 * second.
 */
using UnityEngine;

public class WaveEffect : MonoBehaviour {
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

		// Each extreme moves the target to the other end, giving a full up-and-down cycle of about
		// 2 s.
		if (transform.position.y >= startPositionY + waveHeight) {
			target.y -= waveHeight;
		}

		if (transform.position.y <= startPositionY) {
			target.y += waveHeight;
		}
	}
}
