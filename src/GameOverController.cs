/*
 * Runs when the game-over object starts. On every third game over it either activates crossAd
 * (about a 20% chance) or calls GoogleAd.ShowInterstitial. It then stores a new high score,
 * reports the score, and shows the stored best.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour {
	public Text highScore;
	public GameObject crossAd;
	/// <summary>
	/// Because it is static, the count survives scene reloads for the rest of the app session.
	/// </summary>
	static int gameOverCount = 0;
	private void Start() {
		gameOverCount++;
		if(gameOverCount % 3 == 0) {
			float ran = Random.Range(0f, 1f);
			Debug.Log(ran);
			if(ran < 0.2f) {
				crossAd.SetActive(true);
			}
			else {
				GoogleAd.ShowInterstitial();
			}
		}


		if(GameController.instance.score > PlayerPrefs.GetInt("highScore", 0)) {
			PlayerPrefs.SetInt("highScore", GameController.instance.score);
		}

		Gplay.UploadScore();

		highScore.text = PlayerPrefs.GetInt("highScore", 0).ToString();
	}
}
