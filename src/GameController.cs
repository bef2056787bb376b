/*
 * Scene-wide singleton that holds the score, the TikusController pool and its spawn point. Awake
 * resets the time scale, fills a pool of three copies and zeroes the score. Update then speeds the
 * game up gradually, and each score assignment refreshes both text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	private static GameController _instance;
	public static GameController instance {
		get {
			// Found by a scene search on first access and then cached. It stays null when no
			// active GameController exists.
			if (_instance == null) {
				_instance = FindObjectOfType<GameController>();
			}
			return _instance;
		}
	}

	public TikusController tikusPref;
	public Transform tikusSpawnPos;
	public Text scoreText;
	public Text endScoreText;
	[HideInInspector]
	private int _score;
	public int score {
		get {
			return _score;
		}
		set {
			_score = value;
			scoreText.text = _score.ToString();
			endScoreText.text = _score.ToString();
		}
	}

	[HideInInspector]
	public PoolSystem tikusPool;

	private void Awake() {
		Time.timeScale = 1;
		tikusPool = new PoolSystem(3, tikusPref.gameObject);
		score = 0;
	}

	private void Update() {
		// Adds 0.01 to timeScale per real second while it is between 0 and 2.2, so from 1 it
		// reaches the cap after about 120 seconds. A paused scale of 0 is left unchanged.
		if(Time.timeScale < 2.2f && Time.timeScale > 0)
			Time.timeScale += Time.unscaledDeltaTime / 100;
	}
}
