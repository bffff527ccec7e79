/*
 * Enemy that patrols and fires while the hero is inside its trigger, with health, fire rate and
 * bullet damage set by its EnemyType. Entering the trigger starts the Shoot coroutine and marks it
 * running, and Update then slides it along x. Leaving the trigger stops both. GetHit lowers
 * health, flashes the damage colour and, the first time health reaches zero, stops shooting, may
 * drop loot and destroys itself. Facing comes from the SpriteRenderer's flipX, which drives
 * movement, bullet direction and spawn point.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Enemy : MonoBehaviour {
	public enum EnemyType { SoldierLevel1, FlyLevel1, SoldierLevel2, FlyLevel2, SoldierLevel3, FlyLevel3 };
	public EnemyType type;

	public Color damageColor;
	public GameObject bullitsPrefab;
	public GameObject heartPrefab;
	public GameObject shellPrefab;
	public Transform spawnPoint;
	public GameObject shootAudioPrefab;

	int healthCount = 3;
	float rechargeTime  = 0.6f;
	bool isDead = false;
	Coroutine shootCoroutine;
	bool isRun = false;
	Renderer rend;
	SpriteRenderer spriteRenderer;
	Animator animator;
	bool isOnSound = true;
	string nameScene = string.Empty;

	void Awake () {
		nameScene = SceneManager.GetActiveScene ().name;
	}

	void Start () {
		// Health and fire interval per type; SoldierLevel1 and SoldierLevel2 keep the 0.6 s
		// default interval.
		switch (type) {
		case EnemyType.SoldierLevel1:
			healthCount = 3;
			break;
		case EnemyType.SoldierLevel2:
			healthCount = 4;
			break;
		case EnemyType.SoldierLevel3:
			healthCount = 4;
			rechargeTime = 0.4f;
			break;
		case EnemyType.FlyLevel1:
			healthCount = 3;
			rechargeTime = 0.7f;
			break;
		case EnemyType.FlyLevel2:
			healthCount = 4;
			rechargeTime = 0.5f;
			break;
		case EnemyType.FlyLevel3:
			healthCount = 3;
			rechargeTime = 0.4f;
			break;
		}

		if (PlayerPrefs.GetString ("Sound") == "off") {
			isOnSound = false;
		} else {
			isOnSound = true;
		}
		rend = GetComponent<Renderer> ();
		animator = GetComponent<Animator> ();
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}
	
	void Update () {
		// Soldiers move 0.02 units per Update call and fliers 0.04, toward +x when flipX is set
		// and toward −x otherwise; the step is per frame, not scaled by time.
		bool isSoldier = (type == EnemyType.SoldierLevel1 || type == EnemyType.SoldierLevel2 || type == EnemyType.SoldierLevel3);
		if (isRun) {
			Vector3 pos = this.gameObject.transform.position;
			float x;
			if (isSoldier) {
				if (spriteRenderer.flipX) {
					x = pos.x + 0.02f;
				} else {
					x = pos.x - 0.02f;
				}
			} else {
				if (spriteRenderer.flipX) {
					x = pos.x + 0.04f;
				} else {
					x = pos.x - 0.04f;
				}
			}
			this.gameObject.transform.position = new Vector3 (x, pos.y, pos.z); 
		}

		if (isSoldier) {
			animator.SetBool ("is_walk", isRun);
		}
	}

	public void GetHit (int _damage) {
		print ("Enemy :: GetHit() " + healthCount + " - " + _damage);
		healthCount -= _damage;
		Blink ();

		// isDead guards against a second hit before Destroy takes effect at the end of the frame,
		// so loot drops only once.
		if (healthCount <= 0) {
			if (!isDead) {
				isDead = true;
				isRun = false;
				if (shootCoroutine != null) {
					StopCoroutine (shootCoroutine);
				}
				spawnLoot ();
				Destroy (gameObject);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.CompareTag ("Hero")) {
			// The null check stops a repeated enter from starting a second firing loop.
			if (shootCoroutine == null) {
				shootCoroutine = StartCoroutine (Shoot ());
			}
			isRun = true;
		}
	}

	void OnTriggerExit2D(Collider2D coll) {
		if (coll.gameObject.CompareTag ("Hero")) {
			if (shootCoroutine != null) {
				StopCoroutine (shootCoroutine);
				shootCoroutine = null;
			}
			isRun = false;
		}
		print("Enemy - OnTriggerExit2D");
	}

	void spawnLoot () {
		// Random.Range(0, 3) yields 0, 1 or 2: 0 drops ammo, 2 drops a heart and 1 drops nothing,
		// so each outcome has about a one-in-three chance. Fliers drop one unit higher.
		int count = Random.Range (0, 3);
		bool isFly = (type == EnemyType.FlyLevel1 || type == EnemyType.FlyLevel2 || type == EnemyType.FlyLevel3);
		Vector3 position = this.gameObject.transform.position;
		if (isFly) {
			position.y += 1;
		}
		if (count == 0) {
			Instantiate (bullitsPrefab, position, this.gameObject.transform.rotation);
		}
		if (count == 2) {
			Instantiate (heartPrefab, position, this.gameObject.transform.rotation);
		}
	}

	IEnumerator Shoot () {
		while (true) {
			
			// The wait comes before firing, so the first shot lands one rechargeTime after the
			// hero enters, for example 0.4 s for SoldierLevel3.
			yield return new WaitForSeconds (rechargeTime);

			GameObject shell = Instantiate (shellPrefab, spawnPoint.position, spawnPoint.rotation) ;
			Bullit bullet = shell.GetComponent<Bullit> ();
			Rigidbody2D shellRigidBody = shell.GetComponent<Rigidbody2D> ();
			bullet.typeBullet = Bullit.TypeBullet.Enemy;

			// Level 1 types keep the damage value already set on the shell prefab.
			if (type == EnemyType.SoldierLevel2) {
				bullet.damage = 2;
			}
			if (type == EnemyType.SoldierLevel3) {
				bullet.damage = 3;
			}
			if (type == EnemyType.FlyLevel2) {
				bullet.damage = 2;
			}
			if (type == EnemyType.FlyLevel3) {
				bullet.damage = 3;
			}

			if (spriteRenderer.flipX) {
				shellRigidBody.velocity = new Vector2 (80, 0);
				Vector3 shellSprite = shell.transform.localScale;
				shellSprite.x = shellSprite.x * -1;
				shell.transform.localScale = shellSprite;
				// When facing +x, a spawn point on the negative side is mirrored to positive x so
				// shells leave from the front. The mirroring only goes from negative to positive.
				Vector3 position = spawnPoint.transform.localPosition;
				if (position.x < 0) {
					position.x *= -1;
					spawnPoint.transform.localPosition = position;
				}

			} else {
				shellRigidBody.velocity = new Vector2 (-80, 0);
			}

			if (isOnSound) {
				GameObject soundShoot = Instantiate (shootAudioPrefab, spawnPoint.position, spawnPoint.rotation);
				soundShoot.GetComponent<AudioSource> ().Play ();
			}
		}
	}

	void Blink() {
		rend.material.color = damageColor;
		StartCoroutine (restoreEnemyColor ());
	}

	IEnumerator restoreEnemyColor() {
		yield return new WaitForSeconds (0.2f);
		// Lerp with t = 1 returns the second colour, so this resets the tint to plain white after
		// 0.2 s.
		rend.material.color = Color.Lerp(rend.material.color, Color.white, 1f);
	}
}
