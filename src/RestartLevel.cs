/*
 * Reloads the active scene one second after Restart is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class RestartLevel : MonoBehaviour {
	
	public void Restart () {
		StartCoroutine (restartLevel());
	}

	IEnumerator restartLevel() {
		yield return new WaitForSeconds (1f);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}
}
