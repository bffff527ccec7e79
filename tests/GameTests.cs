// What a player does in the game and the rules it rests on, played through the example's scenes and commands.
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so the constructor runs before every one; all engine,
/// pref and ad state is static and shared, which is why parallel runs are turned off for the
/// assembly.
/// </summary>
public class GameTests {
	public GameTests () {
		// Prefs and ad settings are reset before Begin, because Begin's single frame already runs
		// the menu's scripts against them.
		PlayerPrefs.stored.Clear ();
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
		Advertisement.shown = 0;
		Example.Begin ();
	}

	static void Run (params string[] lines) {
		foreach (string line in lines) {
			Example.Command (line);
		}
	}

	/// <summary>
	/// Stores the scene under CurrentLevel and rebuilds the menu; scene_1 is entered through
	/// NewGame and any other through NextPlay, which these tests expect to open the stored level.
	/// </summary>
	static void Level (string scene) {
		PlayerPrefs.SetString ("CurrentLevel", scene);
		Example.Begin ();
		Run (scene == "scene_1" ? "click NewGame" : "click NextPlay");
	}

	static GameObject Find (string name) => Example.Find (name);
	/// <summary>
	/// Same prefix and activeSelf rule as Find, so "Shell" counts every live shell clone.
	/// </summary>
	static int Count (string name) => Engine.objects.Count (g => g.activeSelf && g.name.StartsWith (name));
	static string Text (string name) => Find (name).GetComponent<Text> ().text;
	static string Sprite (string name) => Find (name).GetComponent<Image> ().sprite.name;
	static string Scene => SceneManager.GetActiveScene ().name;
	static Rigidbody2D Body => Find ("Hero").GetComponent<Rigidbody2D> ();
	static bool Flag (string name, string flag) => Find (name).GetComponent<Animator> ().GetBool (flag);
	/// <summary>
	/// Dropped loot is told apart as a clone carrying WaveEffect: the level's own Ammo and Heart
	/// are not clones, and shells and damage texts have no WaveEffect.
	/// </summary>
	static GameObject[] Loot => Engine.objects.Where (g => g.name.EndsWith ("(Clone)") && g.GetComponent<WaveEffect> () != null).ToArray ();
	static Color Colour (string name) => Find (name).GetComponent<Renderer> ().material.color;

	[Fact]
	public void MenuButtons () {
		// Sending only OnMouseDown shows the pressed sprite without clicking; with no stored
		// level, NextPlay stays on the menu and turns disabled.
		Find ("NewGame").SendMessage ("OnMouseDown");
		Assert.Equal ("pressed", Sprite ("NewGame"));
		Find ("NewGame").SendMessage ("OnMouseUp");
		Assert.Equal ("active", Sprite ("NewGame"));
		Run ("click NextPlay");
		Assert.Equal (("scene_0", "disabled"), (Scene, Sprite ("NextPlay")));
		Run ("click NewGame");
		Find ("Menu").SendMessage ("OnMouseDown");
		Assert.Equal ("active", Sprite ("Menu"));
		Run ("click Menu");
		Assert.Equal ("scene_0", Scene);
		Run ("click NextPlay");
		Assert.Equal (("scene_0", "disabled"), (Scene, Sprite ("NextPlay")));
	}

	[Fact]
	public void SoundSetting () {
		Assert.Equal ("Disable Sound", Text ("Label"));
		Run ("click SoundOff");
		Assert.Equal (("off", "Enable Sound"), (PlayerPrefs.GetString ("Sound"), Text ("Label")));
		Run ("click NewGame", "shoot");
		Assert.Equal (0, Count ("ShotSound"));
		// Touching the soldier and waiting 0.6 s lets it fire, so two shells exist (the hero's and
		// the soldier's) while sound off allows no ShotSound.
		Run ("touch Hero Soldier", "wait 0.6");
		Assert.Equal ((2, 0), (Count ("Shell"), Count ("ShotSound")));
		Assert.False (Find ("MainCamera").GetComponent<AudioSource> ().isPlaying);
		Run ("click Menu", "click SoundOff");
		Assert.Equal (("on", "Disable Sound"), (PlayerPrefs.GetString ("Sound"), Text ("Label")));
	}

	[Fact]
	public void HeroRunsAndJumps () {
		Run ("click NewGame", "move 1");
		Assert.Equal (4, Body.velocity.x);
		Assert.True (Flag ("Hero", "is_run"));
		Run ("move -1");
		Assert.Equal (-4, Body.velocity.x);
		Assert.True (Find ("Hero").transform.localScale.x < 0);
		Run ("move 0");
		Assert.Equal (0, Body.velocity.x);
		Run ("jump");
		Assert.Equal (425, Body.force.y);
	}

	[Fact]
	public void JumpOnlyOnceAndOnlyFromTheGround () {
		Run ("click NewGame");
		Hero hero = Find ("Hero").GetComponent<Hero> ();
		hero.Jump ();
		Assert.True (Flag ("Hero", "is_jump"));
		hero.Jump ();
		Assert.Equal (425, Body.force.y);
		// Destroy called between frames takes effect at the end of the next frame, so the two
		// frames of "wait 0.04" let an update run with Ground already gone before the jump.
		Object.Destroy (Find ("Ground"));
		Run ("wait 0.04", "jump");
		Assert.Equal (425, Body.force.y);
	}

	[Fact]
	public void HeroShoots () {
		Run ("click NewGame", "move -1", "shoot");
		GameObject shell = Find ("Shell");
		Assert.Equal ("119", Text ("CountShells"));
		// The hero faces left, so GunPoint's local x of 1 becomes world x -1 and the shell flies
		// at -80.
		Assert.Equal ((-80f, -1f), (shell.GetComponent<Rigidbody2D> ().velocity.x, shell.transform.position.x));
		Assert.True (shell.transform.localScale.x < 0);
		Assert.Equal (1, Count ("ShotSound"));
		// ShotSound lasts its clip's 0.3 s.
		Run ("wait 0.3");
		Assert.Equal (0, Count ("ShotSound"));
	}

	[Fact]
	public void NoShotWithoutShells () {
		Run ("click NewGame");
		// 121 shots from 120 shells: the last one fires nothing, and no frame runs, so all 120
		// shells stay.
		for (int i = 0; i < 121; i++) {
			Find ("Hero").GetComponent<Hero> ().Shoot ();
		}
		Assert.Equal ("0", Text ("CountShells"));
		Assert.Equal (120, Count ("Shell"));
	}

	[Fact]
	public void Pickups () {
		Run ("click NewGame", "wait 0.98");
		// Precision 1 compares after rounding to one decimal place: the ammo is about half a unit
		// up at 0.98 s and back near 0 at 1.98 s.
		Assert.Equal (0.5, Find ("Ammo").transform.position.y, 1);
		Run ("wait 1");
		Assert.Equal (0, Find ("Ammo").transform.position.y, 1);
		Run ("touch Hero Ammo", "touch Hero Heart");
		// The range accepts any gain of 5 to 25 shells over the starting 120.
		Assert.InRange (int.Parse (Text ("CountShells")), 125, 145);
		Assert.Equal ("11", Text ("CountHealth"));
		Assert.Equal (0, Count ("Ammo") + Count ("Heart"));
	}

	[Fact]
	public void HeartAtFifteenIsUsedUp () {
		// scene_4 starts the hero at 15 health, so the heart adds nothing but is still removed.
		Level ("scene_4");
		Run ("touch Hero Heart");
		Assert.Equal ("15", Text ("CountHealth"));
		Assert.Equal (0, Count ("Heart"));
	}

	[Fact]
	public void HeroTakesDamageAndDies () {
		// Health drops 10 to 9, the hero blinks red for under 0.2 s, and the damage text shows -1,
		// rises to between 1.3 and 1.4 and is gone within a second; the pit then empties health
		// and removes the hero.
		Run ("click NewGame", "touch Hero Soldier", "wait 0.6", "touch Shell Hero");
		Assert.Equal ("9", Text ("CountHealth"));
		Assert.Equal (new Color (1, 0, 0, 1), Colour ("Hero"));
		Assert.Equal ("-1", Find ("DamageText").GetComponent<TextMesh> ().text);
		Run ("wait 0.2");
		Assert.Equal (Color.white, Colour ("Hero"));
		Run ("wait 0.5");
		Assert.InRange (Find ("DamageText").transform.position.y, 1.3f, 1.4f);
		Run ("wait 0.3");
		Assert.Equal (0, Count ("DamageText"));
		Run ("touch Hero Pit");
		Assert.Equal (("0", true, 0, 0), (Text ("CountHealth"), Find ("YouDie").activeSelf, Count ("Hero"), Count ("DamageText")));
	}

	[Fact]
	public void DeathCountWrapsAfterThree () {
		PlayerPrefs.SetString ("no_ads", "yes");
		// count_death runs 1, 2, 3 and then wraps to 0; no_ads keeps the third death from showing
		// an ad.
		foreach (int count in new[] { 1, 2, 3, 0 }) {
			Run ("click NewGame", "touch Hero Pit", "click Menu");
			Assert.Equal (count, PlayerPrefs.GetInt ("count_death"));
		}
		Assert.Equal (0, Advertisement.shown);
	}

	[Fact]
	public void AdAfterThirdDeath () {
		for (int i = 0; i < 3; i++) {
			Run ("click NewGame", "touch Hero Pit", "click Menu");
		}
		Assert.Equal ((1, 0), (Advertisement.shown, PlayerPrefs.GetInt ("count_death")));
	}

	[Fact]
	public void EnemyAttacks () {
		Run ("click NewGame", "touch Hero Soldier", "touch Hero Flyer");
		// Precision 4 compares the positions after rounding to four decimals, so small float drift
		// is ignored.
		Assert.Equal (9.96, Find ("Soldier").transform.position.x, 4);
		Assert.Equal (13.96, Find ("Flyer").transform.position.x, 4);
		Assert.True (Flag ("Soldier", "is_walk"));
		// The first enemy shell appears between 0.54 s and 0.56 s of waiting.
		Run ("wait 0.54");
		Assert.Equal (0, Count ("Shell"));
		Run ("wait 0.02");
		Assert.Equal ((Bullit.TypeBullet.Enemy, 1), (Find ("Shell").GetComponent<Bullit> ().typeBullet, Find ("Shell").GetComponent<Bullit> ().damage));
		// Leaving both triggers stops the soldier: its x stays put and no new shell appears during
		// the next second.
		Run ("touch Shell Hero", "leave Hero Soldier", "leave Hero Flyer");
		Assert.Equal ("9", Text ("CountHealth"));
		float x = Find ("Soldier").transform.position.x;
		Run ("wait 1");
		Assert.Equal ((x, 0), (Find ("Soldier").transform.position.x, Count ("Shell")));
		Assert.False (Flag ("Soldier", "is_walk"));
	}

	[Theory]
	[InlineData ("scene_1", 3, 3, 1)]
	[InlineData ("scene_2", 4, 4, 2)]
	[InlineData ("scene_3", 4, 3, 3)]
	public void EnemyHitPointsAndDamageByType (string scene, int soldierHits, int flyerHits, int damage) {
		Level (scene);
		// Touching the flyer and waiting 0.8 s makes it fire, so its shell shows the damage of
		// this level's type.
		Run ("touch Hero Flyer", "wait 0.8", "leave Hero Flyer");
		Assert.Equal (damage, Find ("Shell").GetComponent<Bullit> ().damage);
		foreach (var (name, hits) in new[] { ("Soldier", soldierHits), ("Flyer", flyerHits) }) {
			Vector3 at = Find (name).transform.position;
			for (int i = 1; i <= hits; i++) {
				Assert.Equal (1, Count (name));
				Run ("shoot", "touch Shell " + name);
			}
			Assert.Equal (0, Count (name));
			GameObject loot = Loot.FirstOrDefault ();
			// Loot, if dropped, lands at the enemy's height, one unit higher for the flyer.
			Assert.True (loot == null || System.Math.Abs (loot.transform.position.y - at.y - (name == "Flyer" ? 1 : 0)) < 0.05);
			if (loot != null) {
				// Destroying the loot takes effect at the next frame's end, so it is gone before
				// the second enemy's loot is looked up.
				Object.Destroy (loot);
			}
		}
	}

	[Fact]
	public void EnemyBlinksAndDropsLootOnce () {
		Run ("click NewGame", "shoot", "touch Shell Soldier");
		Assert.Equal (new Color (1, 0, 0, 1), Colour ("Soldier"));
		Enemy flyer = Find ("Flyer").GetComponent<Enemy> ();
		for (int i = 0; i < 10; i++) {
			// Ten lethal hits within one frame must still drop at most one piece of loot.
			flyer.GetHit (3);
		}
		Run ("wait 0.02");
		Assert.InRange (Loot.Length, 0, 1);
	}

	[Fact]
	public void ShellsHurtOnlyTheOtherSide () {
		// The hero's own shell leaves health at 10 and stays live; the soldier's shell touching
		// the flyer neither blinks it nor disappears.
		Run ("click NewGame", "shoot", "touch Shell Hero");
		Assert.Equal (("10", 1), (Text ("CountHealth"), Count ("Shell")));
		Run ("touch Hero Soldier", "wait 0.6", "touch Shell Flyer");
		Assert.Equal ((Color.white, 2), (Colour ("Flyer"), Count ("Shell")));
	}

	[Fact]
	public void LevelProgressAndCarryOver () {
		// Shells carry over to scene_2 and health resets to 10; scene_4 starts at 15, and after
		// the end NextPlay returns to scene_4.
		Run ("click NewGame", "touch Hero Ammo", "shoot");
		string shells = Text ("CountShells");
		Run ("touch Hero Exit");
		Assert.Equal (("scene_2", shells, "10"), (Scene, Text ("CountShells"), Text ("CountHealth")));
		Run ("touch Hero Exit");
		Assert.Equal ("scene_3", Scene);
		Run ("touch Hero Exit");
		Assert.Equal (("scene_4", "15"), (Scene, Text ("CountHealth")));
		Run ("touch Hero Exit", "click Menu", "click NextPlay");
		Assert.Equal ("scene_4", Scene);
	}

	[Fact]
	public void CarriedCountsAreRaisedAndLevelOneStartsFresh () {
		// Carried counts below 120 and 10 are raised to them, and NewGame ignores carried counts
		// altogether.
		PlayerPrefs.SetInt ("ShellsCount", 50);
		PlayerPrefs.SetInt ("HeartCount", 3);
		Level ("scene_2");
		Assert.Equal (("120", "10"), (Text ("CountShells"), Text ("CountHealth")));
		PlayerPrefs.SetInt ("ShellsCount", 200);
		PlayerPrefs.SetInt ("HeartCount", 14);
		Run ("click Menu", "click NewGame");
		Assert.Equal (("120", "10"), (Text ("CountShells"), Text ("CountHealth")));
	}

	[Theory]
	[InlineData (ShowResult.Finished)]
	[InlineData (ShowResult.Skipped)]
	[InlineData (ShowResult.Failed)]
	public void AdBeforeLevelThree (ShowResult result) {
		// Whatever the ad's result, one ad is shown and the level still advances.
		Level ("scene_2");
		Advertisement.result = result;
		Run ("touch Hero Exit");
		Assert.Equal (("scene_3", 1), (Scene, Advertisement.shown));
	}

	[Fact]
	public void NoAdWhenNotReadyOrTurnedOff () {
		Level ("scene_2");
		Advertisement.ready = false;
		Run ("touch Hero Exit");
		Assert.Equal ("scene_3", Scene);
		Level ("scene_2");
		Advertisement.ready = true;
		PlayerPrefs.SetString ("no_ads", "yes");
		Run ("touch Hero Exit");
		Assert.Equal (("scene_3", 0), (Scene, Advertisement.shown));
	}

	[Fact]
	public void GameEnd () {
		Level ("scene_4");
		Run ("touch Hero End");
		Assert.True (Find ("YouWin").activeSelf && Find ("Thanks").activeSelf);
	}

	[Fact]
	public void Restart () {
		// Restart reloads the level after about one second: at 0.98 s the count is still 119, and
		// by 1.0 s scene_1 is back with 120.
		Run ("click NewGame", "shoot", "restart", "wait 0.96");
		Assert.Equal ("119", Text ("CountShells"));
		Run ("wait 0.04");
		Assert.Equal (("scene_1", "120"), (Scene, Text ("CountShells")));
	}

	[Fact]
	public void CameraAndMusic () {
		// After 3 s the camera is zoomed to size 6 with music on and sits near (4, 2); once the
		// hero has died it no longer moves from where it is put.
		Run ("click NewGame", "wait 3");
		GameObject camera = Find ("MainCamera");
		Assert.Equal ((6f, true), (camera.GetComponent<Camera> ().orthographicSize, camera.GetComponent<AudioSource> ().isPlaying));
		Assert.InRange (camera.transform.position.x, 3.99f, 4.01f);
		Assert.InRange (camera.transform.position.y, 1.99f, 2.01f);
		Run ("touch Hero Pit", "wait 0.02");
		camera.transform.position = new Vector3 (0, 0, -10);
		Run ("wait 1");
		Assert.Equal (0, camera.transform.position.x);
	}
}
