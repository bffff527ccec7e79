/*
 * Plays a video ad when the death counter reaches 3, then resets the counter.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ShowAds : MonoBehaviour {
	bool isShowed = false;

	void Update () {
		int count = PlayerPrefs.GetInt ("count_death");
		if (count == 3 && !isShowed && PlayerPrefs.GetString ("no_ads") != "yes") {
			if (Advertisement.IsReady ("video")) {
				isShowed = true;
				Advertisement.Show ("video");
			}
			// The reset happens even if no ad was ready, so that death is not counted twice.
			PlayerPrefs.SetInt ("count_death", 0);
		}
	}
}
