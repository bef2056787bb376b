/*
 * UI button handlers for scene loading behind an optional loading screen, Play Games sign-in and
 * leaderboard, interstitial ads, sounds, links and pause. GoToScene starts one load coroutine per
 * object, which waits while crossAd is active, then loads the scene asynchronously and resets the
 * time scale. Pause saves the current scale, including GameController's speed-up, so Resume can
 * restore it.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using UnityEngine.UI;
using ChartboostSDK;

public class UIFunctions : MonoBehaviour {
	IEnumerator scene;
	public GameObject loadingScreen;
	AsyncOperation async;
	AudioSource audioSource;
	float lastTimeScale = 1;
	public GameObject crossAd;
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
		Chartboost.cacheInterstitial(CBLocation.Default);
	}
	
	public void GoToScene(string sceneName) {
		// scene is never cleared, so after the first call every later call on this object is
		// ignored.
		if(scene == null) {
			scene = load(sceneName);
			StartCoroutine(scene);
		}
	}

	public void OpenLeaderboard()
	{ 
		// Signs in first, then uploads the current score and opens the leaderboard UI only on
		// success.
		Social.localUser.Authenticate(success => {
			if (success) {
				Gplay.UploadScore();
				Debug.Log(Gplay.leaderboardID);
				PlayGamesPlatform.Instance.ShowLeaderboardUI(Gplay.leaderboardID);
			}
			else
			{
				Debug.Log ("gagal login");
			}
			
		}); 
	}

	public void Login() {
		Social.localUser.Authenticate(success => {
			if (success) {
				Debug.Log ("sukses login");
			}
			else
			{
				Debug.Log ("gagal login");
			}
			
		}); 
	}

	IEnumerator load(string sName) {
		if(crossAd != null)
			while(crossAd.activeSelf) {
				yield return null;
			}
		if(loadingScreen != null)
			loadingScreen.SetActive (true);
		async = Application.LoadLevelAsync (sName);
		Time.timeScale = 1;
		Debug.Log("done");
		yield return async;
	}

	public void ShowVideoAds() {
		Chartboost.showInterstitial(CBLocation.Default);
	}

	public void klikExit() {
		Application.Quit ();
	}

	public void PlayOneSound(AudioClip clip) {
		audioSource.PlayOneShot (clip);
	}

	public void Rate() {
		// Opens the store page built from this app's bundle identifier.
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
	}

	public void OpenURL(string URL) {
		Application.OpenURL(URL);
	}

	public void Pause() {
		// Saving is skipped when already paused, so pausing twice does not leave Resume restoring
		// 0.
		if(Time.timeScale != 0)
			lastTimeScale = Time.timeScale;
		Time.timeScale = 0;
	}

	public void Resume() {
		Time.timeScale = lastTimeScale;
	}
}
