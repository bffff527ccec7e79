/*
 * One script shared by every menu button, where the GameObject's name picks what it does. Start
 * sets the initial look from saved PlayerPrefs: the sound toggle's label and state, and whether
 * NextPlay is disabled. Mouse down and up swap the pressed and active sprites, except on Menu and
 * on a disabled NextPlay. The click handler loads a scene or stores the sound choice that Hero,
 * Enemy and MainCamera read at startup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour {
	public Sprite btnActive;
	public Sprite btnPressed;
	public Sprite btnDisabled;

	Image image;
	bool isDisableNextPlay = false;

	void Start () {
		image = GetComponent<Image> ();

		if (gameObject.name == "SoundOff") {
			Text text = gameObject.GetComponentInChildren<Text>(true);
			if (PlayerPrefs.GetString ("Sound") == "off") {
				Toggle toggle = gameObject.GetComponent<Toggle> ();
				toggle.isOn = false;
				if (text != null) {
					text.text = "Enable Sound";
				}
			} else {
				if (text != null) {
					text.text = "Disable Sound";
				}
			}
		}
		// NextPlay is disabled when no level has been saved yet or the saved level is the first
		// one, because continuing there would be the same as NewGame.
		if (gameObject.name == "NextPlay") {
			if (PlayerPrefs.GetString ("CurrentLevel") == string.Empty || PlayerPrefs.GetString ("CurrentLevel") == "scene_1") {
				image.sprite = btnDisabled;
				isDisableNextPlay = true;
			}
		}
	}

	void OnMouseDown() {
		// Menu never swaps sprites, so its image stays as it is authored.
		if (gameObject.name == "Menu") {
			return;
		}
		if (gameObject.name == "NextPlay") {
			if (!isDisableNextPlay) {
				image.sprite = btnPressed;
			}
		} else {
			image.sprite = btnPressed;
		}
	}

	void OnMouseUp() {
		if (gameObject.name == "Menu") {
			return;
		}
		if (gameObject.name == "NextPlay") {
			if (!isDisableNextPlay) {
				image.sprite = btnActive;
			}
		} else {
			image.sprite = btnActive;
		}
	}

	void OnMouseUpAsButton() {
		switch (gameObject.name) {
		case "Menu":
			SceneManager.LoadScene ("scene_0");
			break;
		case "NewGame":
			SceneManager.LoadScene ("scene_1");
			break;
		case "NextPlay":
			string nameScene = PlayerPrefs.GetString ("CurrentLevel");
			// Uses the same disabled rule as Start, so a greyed-out NextPlay does nothing when
			// clicked.
			if (nameScene != string.Empty && nameScene != "scene_1") {
				SceneManager.LoadScene (nameScene);
			}
			break;
		case "SoundOff":
			Toggle toggle = gameObject.GetComponent<Toggle> ();
			Text text = gameObject.GetComponentInChildren<Text>(true);
			// Only the exact string "off" mutes sound elsewhere; anything else, including a
			// missing key, counts as on.
			if (!toggle.isOn) {
				PlayerPrefs.SetString ("Sound", "off");
				if (text != null) {
					text.text = "Enable Sound";
				}
			} else {
				PlayerPrefs.SetString ("Sound", "on");
				if (text != null) {
					text.text = "Disable Sound";
				}
			}
			break;
		}
	}
}
