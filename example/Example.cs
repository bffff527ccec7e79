// The host's part: builds each scene as the editor would and turns typed commands into what a player does.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Example {
	/// <summary>
	/// Opaque red, given to the hero and to both enemies of every level; the tests compare blink
	/// colours against this same value.
	/// </summary>
	static readonly Color damageColor = new Color (1, 0, 0, 1);

	/// <summary>
	/// Begin runs first so the menu exists before any command; the loop ends when standard input
	/// closes and ReadLine returns null.
	/// </summary>
	public static void Main () {
		Begin ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Command (line);
		}
	}

	/// <summary>
	/// LoadScene only records the scene name, so the Frame call is what builds the menu through
	/// Build, sends Awake, and runs each script's Start and Update once. Calling Begin again throws
	/// away every object and coroutine and starts over from the menu, which the tests rely on.
	/// </summary>
	public static void Begin () {
		SceneManager.build = Build;
		SceneManager.LoadScene ("scene_0");
		Engine.Frame ();
	}

	/// <summary>
	/// Runs one typed command, then one frame.
	/// </summary>
	public static void Command (string line) {
		// RemoveEmptyEntries makes repeated spaces harmless. An empty line gives no words, so the
		// key below is null + 0, which is "0", and falls to the default case.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			// The key joins the first word and the word count, e.g. "move 1.5" gives "move2", so a
			// known word with too few or too many arguments is reported as unreadable.
			switch (words.FirstOrDefault () + words.Length) {
			case "click2":
				// The toggle is flipped after OnMouseUp and before OnMouseUpAsButton, so only
				// scripts handling the last message see the new isOn value.
				GameObject button = Find (words [1]);
				button.SendMessage ("OnMouseDown");
				button.SendMessage ("OnMouseUp");
				Toggle toggle = button.GetComponent<Toggle> ();
				if (toggle != null) {
					toggle.isOn = !toggle.isOn;
				}
				button.SendMessage ("OnMouseUpAsButton");
				break;
			case "move2":
				// Invariant culture makes "0.5" parse the same on every machine; a bad number
				// throws FormatException, and a missing hero makes Find throw ArgumentException,
				// both caught below.
				Find ("Hero").GetComponent<Hero> ().Move (float.Parse (words [1], CultureInfo.InvariantCulture));
				break;
			case "jump1":
				Find ("Hero").GetComponent<Hero> ().Jump ();
				break;
			case "shoot1":
				Find ("Hero").GetComponent<Hero> ().Shoot ();
				break;
			case "touch3":
			case "leave3":
				// Each side receives the message with the other's collider, as a two-way trigger
				// contact would give; an object without a Collider2D passes null.
				string message = words [0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
				GameObject a = Find (words [1]);
				GameObject b = Find (words [2]);
				a.SendMessage (message, b.GetComponent<Collider2D> ());
				b.SendMessage (message, a.GetComponent<Collider2D> ());
				break;
			case "wait2":
				// Frames run until the clock reaches now plus the given seconds; with 0.02 s
				// frames, "wait 0.6" runs 30. The 0.0001 slack absorbs rounding from adding a
				// float step to a double clock, which would otherwise add one more frame. The
				// return skips the trailing frame, so "wait 0" runs none.
				double end = Engine.time + double.Parse (words [1], CultureInfo.InvariantCulture);
				while (Engine.time < end - 0.0001) {
					Engine.Frame ();
				}
				return;
			case "restart1":
				Find ("RestartLevel").GetComponent<RestartLevel> ().Restart ();
				break;
			case "look1":
				Look ();
				break;
			default:
				// Unknown commands return without a frame, so they leave the clock unchanged.
				Console.WriteLine ("can't read: " + line);
				return;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException) {
			Console.WriteLine (e.Message);
			return;
		}
		// Every successful command other than wait advances the clock by exactly one frame.
		Engine.Frame ();
	}

	/// <summary>
	/// The newest live, shown object whose name starts with the given one.
	/// </summary>
	public static GameObject Find (string name) {
		// LastOrDefault picks the most recently created match, so "Shell" means the newest shell
		// clone; matching is by prefix, so "Shell" also finds "Shell(Clone)". Prefabs are not in
		// Engine.objects and hidden objects are skipped, so neither is ever returned.
		GameObject found = Engine.objects.LastOrDefault (g => g.activeSelf && g.name.StartsWith (name));
		if (found == null) {
			throw new ArgumentException ("no live object " + name);
		}
		return found;
	}

	/// <summary>
	/// Prints the active scene, then one line per object in creation order with each state the
	/// scripts can change, then the saved prefs.
	/// </summary>
	static void Look () {
		Console.WriteLine ("scene " + SceneManager.GetActiveScene ().name);
		foreach (GameObject g in Engine.objects) {
			string shows = g.name + " " + g.transform.position + (g.activeSelf ? "" : " hidden");
			if (g.transform.localScale.x < 0) {
				shows += " facing left";
			}
			Text text = g.GetComponent<Text> ();
			TextMesh mesh = g.GetComponent<TextMesh> ();
			if (text != null || mesh != null) {
				shows += " \"" + (text != null ? text.text : mesh.text) + "\"";
			}
			Image image = g.GetComponent<Image> ();
			if (image != null) {
				shows += " sprite " + image.sprite.name;
			}
			Toggle toggle = g.GetComponent<Toggle> ();
			if (toggle != null) {
				shows += " toggle " + (toggle.isOn ? "on" : "off");
			}
			Rigidbody2D body = g.GetComponent<Rigidbody2D> ();
			if (body != null) {
				shows += string.Format (" velocity ({0}, {1}) force ({2}, {3})", body.velocity.x, body.velocity.y, body.force.x, body.force.y);
			}
			Animator animator = g.GetComponent<Animator> ();
			// Only these three animator flags are printed, and only while true.
			foreach (string flag in new[] { "is_run", "is_jump", "is_walk" }) {
				if (animator != null && animator.GetBool (flag)) {
					shows += " " + flag;
				}
			}
			Renderer renderer = g.GetComponent<Renderer> ();
			if (renderer != null) {
				shows += " colour " + renderer.material.color;
			}
			AudioSource audio = g.GetComponent<AudioSource> ();
			if (audio != null && audio.isPlaying) {
				shows += " playing";
			}
			Camera camera = g.GetComponent<Camera> ();
			if (camera != null) {
				shows += " size " + camera.orthographicSize;
			}
			Console.WriteLine ("  " + shows);
		}
		// Prefs come out in key order because stored is a SortedDictionary.
		Console.WriteLine ("prefs " + string.Join (", ", PlayerPrefs.stored.Select (p => p.Key + "=" + p.Value)));
	}

	/// <summary>
	/// scene_0 is the menu; every other scene gets the same level layout, and the level number only
	/// chooses the enemy types.
	/// </summary>
	static void Build (string scene) {
		if (scene == "scene_0") {
			Button ("NewGame", 1);
			Button ("NextPlay", 0);
			GameObject sound = Button ("SoundOff", -1);
			sound.AddComponent<Toggle> ();
			// The label starts at (0, -1); as the button's child it keeps that localPosition, so
			// in this engine its world position becomes (0, -2).
			Make ("Label", 0, -1).AddComponent<Text> ().transform.parent = sound.transform;
			return;
		}
		// The seventh character gives the level, e.g. "scene_2" gives '2' - '0' = 2; scene_4 is
		// mapped to 3, so it reuses level 3's enemies.
		int level = scene == "scene_4" ? 3 : scene [6] - '0';

		// Prefabs are made first, hidden and left out of the object list, so they get no frame
		// messages; the scripts clone them with Instantiate.
		GameObject shell = Prefab ("Shell");
		shell.AddComponent<Bullit> ();
		shell.AddComponent<Rigidbody2D> ();
		shell.AddComponent<Collider2D> ();
		GameObject damageText = Prefab ("DamageText");
		damageText.AddComponent<TextMesh> ();
		damageText.AddComponent<DamageText> ();
		GameObject shotSound = Prefab ("ShotSound");
		shotSound.AddComponent<AudioSource> ().clip = new AudioClip { length = 0.3f };
		shotSound.AddComponent<ShootAudio> ();
		GameObject ammoLoot = Pickup (Prefab ("Ammo"), "Bullits");
		GameObject heartLoot = Pickup (Prefab ("Heart"), "Heart");

		GameObject ground = Make ("Ground", 0, -1);
		// Layer 8 matches the whatIsGround mask 1 << 8 set below; CheckGround sits one unit under
		// the hero at (0, -1), exactly on the ground, so the ground check finds it.
		ground.layer = 8;
		ground.AddComponent<Collider2D> ();

		GameObject heroObject = Make ("Hero", 0, 0, "Hero");
		heroObject.AddComponent<Rigidbody2D> ();
		heroObject.AddComponent<SpriteRenderer> ();
		heroObject.AddComponent<Animator> ();
		heroObject.AddComponent<Collider2D> ();
		Hero hero = heroObject.AddComponent<Hero> ();
		hero.groundCheck = Child (heroObject, "CheckGround", 0, -1);
		// Child offsets are scaled by the hero's localScale, so when the hero faces left (negative
		// x scale) GunPoint's world x becomes -1 instead of 1.
		hero.spawnShellPoint = Child (heroObject, "GunPoint", 1, 0);
		hero.spawnDamagePrefab = Child (heroObject, "TextPoint", 0, 1);
		hero.whatIsGround = new LayerMask { value = 1 << 8 };
		hero.damageColor = damageColor;
		hero.shellPrefab = shell;
		hero.textDamagePrefab = damageText;
		hero.shootAudioPrefab = shotSound;
		hero.countBulletText = Label ("CountShells", "", true);
		hero.countHealthText = Label ("CountHealth", "", true);
		hero.youDieText = Label ("YouDie", "you die", false);

		GameObject cameraObject = Make ("MainCamera", 0, 0);
		cameraObject.transform.position = new Vector3 (0, 0, -10);
		cameraObject.AddComponent<Camera> ();
		cameraObject.AddComponent<AudioSource> ();
		cameraObject.AddComponent<MainCamera> ().target = heroObject.transform;

		foreach (bool fly in new[] { false, true }) {
			// Soldier at (10, 0), flyer at (14, 3); both are tagged Enemy, which hero shells check
			// for, and their GunPoint sits at local x -1, on the side toward the hero.
			GameObject enemyObject = Make (fly ? "Flyer" : "Soldier", fly ? 14 : 10, fly ? 3 : 0, "Enemy");
			enemyObject.AddComponent<SpriteRenderer> ();
			enemyObject.AddComponent<Animator> ();
			enemyObject.AddComponent<Collider2D> ();
			Enemy enemy = enemyObject.AddComponent<Enemy> ();
			// Two types per level, the flyer taking the odd one: scene_1 gives 0 and 1, scene_2
			// gives 2 and 3, scene_3 and scene_4 give 4 and 5.
			enemy.type = (Enemy.EnemyType)((level - 1) * 2 + (fly ? 1 : 0));
			enemy.damageColor = damageColor;
			enemy.spawnPoint = Child (enemyObject, "GunPoint", -1, 0);
			enemy.shellPrefab = shell;
			enemy.bullitsPrefab = ammoLoot;
			enemy.heartPrefab = heartLoot;
			enemy.shootAudioPrefab = shotSound;
		}

		Pickup (Make ("Ammo", 3, 0), "Bullits");
		Pickup (Make ("Heart", 5, 0), "Heart");
		// AddComponent returns the new component, whose gameObject leads back to the object for
		// the collider. Tests reach Pit and Exit by touch, so their positions matter only for Look
		// and the camera.
		Make ("Pit", 20, -3).AddComponent<FallThrough> ().gameObject.AddComponent<Collider2D> ();
		Make ("Exit", 30, 0).AddComponent<LoadLevel> ().gameObject.AddComponent<Collider2D> ();
		if (scene == "scene_4") {
			ShowEnd end = Make ("End", 40, 0).AddComponent<ShowEnd> ();
			end.gameObject.AddComponent<Collider2D> ();
			end.youWinText = Label ("YouWin", "you win", false);
			end.thankText = Label ("Thanks", "thank you for playing", false);
		}
		Make ("ShowAds", 0, 0).AddComponent<ShowAds> ();
		Make ("RestartLevel", 0, 0).AddComponent<RestartLevel> ();
		Button ("Menu", 5);
	}

	static GameObject Make (string name, float x, float y, string tag = "Untagged") {
		GameObject g = new GameObject (name);
		g.tag = tag;
		g.transform.position = new Vector3 (x, y, 0);
		return g;
	}

	/// <summary>
	/// SetActive(false) plus removal from Engine.objects keeps the prefab out of frames and Find;
	/// Instantiate does not copy activeSelf, so its clones start active and get Awake.
	/// </summary>
	static GameObject Prefab (string name) {
		GameObject g = Make (name, 0, 0);
		g.SetActive (false);
		Engine.objects.Remove (g);
		return g;
	}

	static Transform Child (GameObject parent, string name, float x, float y) {
		Transform child = Make (name, 0, 0).transform;
		child.parent = parent.transform;
		child.localPosition = new Vector3 (x, y, 0);
		return child;
	}

	static GameObject Button (string name, float y) {
		GameObject g = Make (name, 0, y);
		Buttons buttons = g.AddComponent<Buttons> ();
		buttons.btnActive = new Sprite { name = "active" };
		buttons.btnPressed = new Sprite { name = "pressed" };
		buttons.btnDisabled = new Sprite { name = "disabled" };
		// The three sprites are named so Look and the tests can read a button's state by name; the
		// image starts on the active one.
		g.AddComponent<Image> ().sprite = buttons.btnActive;
		return g;
	}

	static Text Label (string name, string text, bool shown) {
		Text label = Make (name, 0, 0).AddComponent<Text> ();
		label.text = text;
		label.gameObject.SetActive (shown);
		return label;
	}

	/// <summary>
	/// Only ammo gets BullitsLood; both kinds get WaveEffect, which the tests use to recognise
	/// dropped loot.
	/// </summary>
	static GameObject Pickup (GameObject g, string tag) {
		g.tag = tag;
		g.AddComponent<Collider2D> ();
		if (tag == "Bullits") {
			g.AddComponent<BullitsLood> ();
		}
		g.AddComponent<WaveEffect> ();
		return g;
	}
}
