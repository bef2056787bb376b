/*
 * Spawns content ahead of the player in distance steps. Whenever the player's x passes
 * obstacleMark, it may place a random obstacle 25 units ahead on a lane and may place ammo farther
 * along. It then advances the mark by an interval that is drawn once at Start.
 */
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour {
	public Transform player;
	public Transform[] yPosRefs;
	public GameObject ammoPref;
	public GameObject[] obstaclePrefs;
	public float maxObstacleInterval = 5f;
	public float ammoChance = 0.5f;
	public float obstacleChance = 0.8f;
	public float obstacleAmmoMargin = 1.5f;

	private float obstacleInterval;
	private float obstacleMark;
	private float[] yPoss;

	private void Start() {
		// The interval is drawn once, so the spacing stays the same for the whole run.
		obstacleInterval = Random.Range(obstacleAmmoMargin * 2 + 5, maxObstacleInterval);
		obstacleMark = player.position.x;
		yPoss = new float[yPosRefs.Length];
		for(int i = 0; i < yPosRefs.Length; i++) {
			yPoss[i] = yPosRefs[i].position.y;
		}
	}

	private void Update() {
		if(player.position.x > obstacleMark) {
			Vector3 pos = player.position;
			pos.x += 25;
			// Integer Random.Range excludes its upper bound, so only lanes 0 and 1 are ever
			// picked.
			pos.y = yPoss[Random.Range(0, 2)];
			if(Random.Range(0f, 1f) <= obstacleChance) {
				Instantiate(obstaclePrefs[Random.Range(0, obstaclePrefs.Length)], pos, Quaternion.identity);
			}
			if(Random.Range(0f, 1f) <= ammoChance) {
				// Ammo lands at least twice the margin past the obstacle. For example, margin 1.5
				// and interval 10 give an offset between 3 and 3 + (10 − 6) = 7.
				Instantiate(ammoPref, pos + Vector3.right * (obstacleAmmoMargin * 2 + Random.Range(0f, obstacleInterval - obstacleAmmoMargin * 2 * 2)), Quaternion.identity);
			}
			obstacleMark += obstacleInterval;
		}
	}
}
