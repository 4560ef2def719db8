/*
 * Holds the logo screen while scene 1 loads in the background, and switches only after loading is
 * done and timeToChange seconds have passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LogoScreen : MonoBehaviour {

	private float counter;
	public float timeToChange = 5.0f;

	void Start () {
		counter = 0;

		StartCoroutine(LoadLevelAsync());
	}

	void Update () {
		counter += Time.deltaTime;
	}

	IEnumerator LoadLevelAsync(){
		AsyncOperation async = SceneManager.LoadSceneAsync(1);
		async.allowSceneActivation = false;

		// Progress stops at 0.9 while activation is held, so reaching 0.9 means loading is done.
		while(async.progress < 0.9f || counter < timeToChange){
			yield return null;
		}

		async.allowSceneActivation = true;

	}
}
