/*
 * Player character: movement, jumping, shooting, pickups, damage and death, plus the HUD counters.
 * Input calls Move, Jump and Shoot; Move only stores a direction, which FixedUpdate applies
 * through Run before refreshing the ground check. Shell and health counts carry between levels:
 * LoadLevel saves them, and Awake reads them back in every scene except the first, applying
 * minimums. Start records the current scene as CurrentLevel for the menu's NextPlay button. Death
 * increments a counter that ShowAds watches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class Hero : MonoBehaviour {
	public float speed = 4f;
	public float groundRadius = 0.2f;
	public Transform groundCheck;
	public LayerMask whatIsGround;
	public Color damageColor;

	public GameObject textDamagePrefab;
	public Transform spawnDamagePrefab;

	public GameObject shellPrefab;
	public Transform spawnShellPoint;
	public GameObject shootAudioPrefab;

	public Text countBulletText;
	public Text countHealthText;
	public Text youDieText;

	bool isGrounded = false;
	bool isFacingRight = true;

	int healthCount = 10;
	int bullitsCount = 120;
	bool isDead = false;

	Renderer renderer;
	Rigidbody2D rigHero;
	Animator animator;
	bool isOnSound = true;

	string nameScene = string.Empty;


	float directionInput = 0;

	public int BullitsCount { get { return bullitsCount; } }
	public int HealthCount { get { return healthCount; } }

	/// <summary>
	/// Awake runs before Start, so the restored counts are in place when Start writes the HUD text.
	/// </summary>
	void Awake () {
		nameScene = SceneManager.GetActiveScene ().name;
		if (nameScene != "scene_1") {
			bullitsCount = PlayerPrefs.GetInt ("ShellsCount");
			healthCount = PlayerPrefs.GetInt ("HeartCount");

			// The restored values act as floors. For example, a saved 80 shells and 6 hearts
			// become 120 and 10; in scene_4, 12 hearts become 15.
			if (bullitsCount < 120) {
				bullitsCount = 120;
			}
			if (healthCount < 10) {
				healthCount = 10;
			}
			if (nameScene == "scene_4" && healthCount < 15) {
				healthCount = 15;
			}
		}
	}

	void Start () {
		rigHero = GetComponent<Rigidbody2D> ();
		renderer = GetComponent<Renderer> ();
		animator = GetComponent<Animator> ();

		countBulletText.text = bullitsCount.ToString ();
		countHealthText.text = healthCount.ToString ();

		if (PlayerPrefs.GetString ("Sound") == "off") {
			isOnSound = false;
		} else {
			isOnSound = true;
		}

		PlayerPrefs.SetString ("CurrentLevel", SceneManager.GetActiveScene().name);

		print(PlayerPrefs.GetInt ("count_death"));
	}

	void FixedUpdate () {
		// Run sees the isGrounded value from the previous physics step, because the overlap check
		// runs after it.
		Run (directionInput);

		isGrounded =  Physics2D.OverlapCircle (groundCheck.position, groundRadius, whatIsGround);
		animator.SetBool ("is_jump", !isGrounded);
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.CompareTag ("Bullits")) {
			// Destroy is deferred to the end of the frame, so count can still be read here even if
			// the pickup's own trigger has already destroyed it.
			bullitsCount += coll.GetComponent<BullitsLood> ().count;
			countBulletText.text = bullitsCount.ToString ();
		}
		if (coll.gameObject.CompareTag ("Heart")) {
			// Heart pickups stop adding health at 15, but the heart is still consumed.
			if (healthCount < 15) {
				healthCount += 1;
			}
			Destroy (coll.gameObject);
			countHealthText.text = healthCount.ToString ();
		}
	}

	/// <summary>
	/// Only stores the input; the velocity change happens on the next FixedUpdate.
	/// </summary>
	public void Move (float move) {
		directionInput = move;
	}

	public void Run (float move) {
		rigHero.velocity = new Vector2 (move * speed, rigHero.velocity.y);
		if (move < 0 && isFacingRight) {
			Flip ();
		}
		if (move > 0 && !isFacingRight) {
			Flip ();
		}

		// The run animation plays only on the ground, so moving in the air keeps the jump
		// animation.
		animator.SetBool ("is_run", (move != 0 && isGrounded));
	}

	public void Jump () {
		if (isGrounded) {
			isGrounded = false;
			rigHero.AddForce (new Vector2 (0, 425));
			animator.SetBool ("is_run", false);
			animator.SetBool ("is_jump", true);
		}
	}

	public void GetHit (int damage) {
		print ("Hero :: GetHit() " + healthCount + " - " + damage);
		healthCount -= damage;
		// Health is clamped at 0 so the HUD never shows a negative value.
		if (healthCount < 0) {
			healthCount = 0;
		}
		countHealthText.text = healthCount.ToString ();
		Blink ();
		if (healthCount <= 0) {
			if (!isDead) {
				isDead = true;
				youDieText.gameObject.SetActive (true);

				// The death counter cycles 1, 2, 3, then wraps from 4 to 0; ShowAds acts when it
				// reads exactly 3.
				int count = PlayerPrefs.GetInt ("count_death");
				count++;
				if (count > 3) {
					count = 0;
				}
				PlayerPrefs.SetInt ("count_death", count);

				Destroy (gameObject);
			}
		}
		// A hit of 100 or more, such as the fall trigger's, shows no floating number. Smaller hits
		// spawn one even on the killing blow, since Destroy is deferred.
		if (damage < 100) {
			GameObject textDamage = Instantiate (textDamagePrefab, spawnDamagePrefab.position, spawnDamagePrefab.rotation) ;
			textDamage.GetComponent<TextMesh> ().text = "-" + damage;
		}
	}

	/// <summary>
	/// With no shells left the call does nothing. Each shot costs one shell and flies at 80 units/s
	/// in the facing direction.
	/// </summary>
	public void Shoot () {
		if (bullitsCount <= 0) {
			return;
		}
		bullitsCount -= 1;
		GameObject shell = Instantiate (shellPrefab, spawnShellPoint.position, spawnShellPoint.rotation) ;
		Rigidbody2D shellRigidBody = shell.GetComponent<Rigidbody2D> ();
		if (!isFacingRight) {
			Vector3 shellSprite = shell.transform.localScale;
			shellSprite.x = shellSprite.x * -1;
			shell.transform.localScale = shellSprite;

			shellRigidBody.velocity = new Vector2 (-80, 0);
		} else {
			shellRigidBody.velocity = new Vector2 (80, 0);
		}

		if (isOnSound) {
			GameObject soundShoot = Instantiate (shootAudioPrefab, spawnShellPoint.position, spawnShellPoint.rotation);
			soundShoot.GetComponent<AudioSource> ().Play ();
		}

		countBulletText.text = bullitsCount.ToString ();
	}

	void Flip () {
		isFacingRight = !isFacingRight;
		Vector3 scales = transform.localScale;
		scales.x *= -1;
		transform.localScale = scales;
	}

	void Blink() {
		renderer.material.color = damageColor;
		StartCoroutine (restoreHeroColor ());
	}

	IEnumerator restoreHeroColor() {
		yield return new WaitForSeconds (0.2f);
		renderer.material.color = Color.Lerp(renderer.material.color, Color.white, 1f);
	}
}
