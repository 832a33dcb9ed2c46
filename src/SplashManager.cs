/*
 * Waits one second, then either waits timeToFade more seconds when showSplash is set or goes
 * straight on, and loads the scene named by sceneToLoad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashManager : MonoBehaviour {
	
	public bool showSplash;
	public string sceneToLoad;
	public float timeToFade;
	
	void Start () {
		StartCoroutine (SplashSequence());
	}
	
	IEnumerator SplashSequence(){
		yield return new WaitForSeconds (1);
		if (showSplash) {
			// Started by name, so this string must match the FadeIn method.
			StartCoroutine ("FadeIn");
		} else {
			LoadMainMenu ();
		}
	}
	
	IEnumerator FadeIn(){
		yield return new WaitForSeconds (timeToFade);
		LoadMainMenu ();
	}
	
	void LoadMainMenu() {
		SceneManager.LoadScene (sceneToLoad);
	}
}
