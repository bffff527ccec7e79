/*
 * Level exit trigger: when the hero touches it, it saves the hero's shell and health counts, then
 * loads the next scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.CompareTag ("Hero")) {
			Hero hero = coll.gameObject.GetComponent<Hero> ();
			PlayerPrefs.SetInt ("ShellsCount", hero.BullitsCount);
			PlayerPrefs.SetInt ("HeartCount", hero.HealthCount);

			switch (SceneManager.GetActiveScene ().name) {
			case "scene_1":
				SceneManager.LoadScene ("scene_2");
				break;
			case "scene_2":
				// Between scene_2 and scene_3 a video ad is shown unless no_ads is "yes" or no ad
				// is ready. HandleShowResult loads scene_3 whatever the result, so the level
				// always advances.
				if (PlayerPrefs.GetString ("no_ads") != "yes") {
					if (Advertisement.IsReady ("video")) {
						ShowOptions options = new ShowOptions ();
						options.resultCallback = HandleShowResult;
						Advertisement.Show ("video", options);
					} else {
						SceneManager.LoadScene ("scene_3");
					}
				} else {
					SceneManager.LoadScene ("scene_3");
				}
				break;
			// scene_4 has no case, so touching an exit there only saves the counts.
			case "scene_3":
				SceneManager.LoadScene ("scene_4");
				break;
			}
		}
	}

	void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			SceneManager.LoadScene ("scene_3");
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			SceneManager.LoadScene ("scene_3");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			SceneManager.LoadScene ("scene_3");
			break;
		}
	}
}
