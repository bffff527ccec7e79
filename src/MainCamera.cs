/*
 * Follows the target smoothly, keeping it left of centre and lower on screen, and starts the scene
 * music unless sound is off.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
	public Transform target;
	Camera camera;
	public float dampTime = 0.15f;
	public float destinationToTarget = 4f;
	public float destinationToCenter = 2f;

	private Vector3 velocity = Vector3.zero;

	void Start () {
		camera = GetComponent<Camera> ();
		camera.orthographicSize = 6f;

		if (PlayerPrefs.GetString ("Sound") != "off") {
			this.gameObject.GetComponent<AudioSource> ().Play ();
		}
	}

	void Update () {
		if (target) {
			Vector3 point = camera.WorldToViewportPoint (new Vector3 (target.position.x, target.position.y + destinationToCenter, target.position.z));
			// delta is the distance from the current view centre to a point 4 units ahead of and 2
			// units above the target (by default); SmoothDamp then covers it over about 0.15 s.
			Vector3 delta = new Vector3 (target.position.x + destinationToTarget, target.position.y + destinationToCenter, target.position.z) - camera.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp (transform.position, destination, ref velocity, dampTime);
		}
	}
}
