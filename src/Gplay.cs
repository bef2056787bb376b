/*
 * Keeps one persistent Gplay object across scenes and activates the Play Games platform once.
 * UploadScore reports the current GameController score to the leaderboard and ignores the result
 * callback.
 */
using UnityEngine;
using GooglePlayGames;
using DraroVio;

public class Gplay : MonoBehaviour {
	public static Gplay instance;
	public static string leaderboardID = GPGSIds.leaderboard_crazy_cat;

	private static bool activated;

	private void Awake() {
		if(instance == null) {
			instance = this;
			if(!activated) {
				activated = true;
				PlayGamesPlatform.DebugLogEnabled = true;
				PlayGamesPlatform.Activate();
			}
			// Only the first instance persists. Copies that arrive with reloaded scenes destroy
			// themselves in the else branch.
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}

	public static void UploadScore() {
		if(GameController.instance != null) {
			Debug.Log("upload score");
			Social.ReportScore(GameController.instance.score, leaderboardID,
			success => {

			});
		}
		else {
			Debug.Log("no gamecontroller");
		}
	}
}
