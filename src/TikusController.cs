/*
 * Pooled lane character built on CharacterController. It halves its speed while more than 12.88
 * units ahead of the player, and switches lanes when a raycast finds an obstacle in its current
 * lane. On death it adds 10 points, shows explosion, brings another pooled copy to the spawn
 * point, and returns itself to the pool three seconds later.
 */
using UnityEngine;
using System.Collections;

public class TikusController : CharacterController {
	public LayerMask obstacleLayer;
	public GameObject badan;
	public GameObject explosion;
	public GameObject circle;

	private PoolSystem tikusPool;
	private Transform player;

	private ObstacleSpawner spawner;
	private int indexObstacle;

	protected override void Start() {
		base.Start();
		player = GameObject.FindWithTag("Player").transform;
		spawner = FindObjectOfType<ObstacleSpawner>();
		tikusPool = GameController.instance.tikusPool;
	}

	/// <summary>
	/// Resets the visuals and the death flag each time the pool reactivates this object. col is
	/// still null on the very first enable because OnEnable runs before Start.
	/// </summary>
	private void OnEnable() {
		badan.SetActive(true);
		death = false;
		explosion.SetActive(false);
		circle.SetActive(true);
		if(col != null)
			col.enabled = true;
	}

	protected override void Update() {
		base.Update();
		if(transform.position.x - player.position.x < 12.88f) {
			speedMultiply = 1;
		}
		else {
			speedMultiply = 0.5f;
		}
	}

	public override void Die() {
		if(death)
			return;
		base.Die();
		GameController.instance.score += 10;
		explosion.SetActive(true);
		badan.SetActive(false);
		circle.SetActive(false);
		StartCoroutine(DestroyDelay());
	}

	private IEnumerator DestroyDelay() {
		// The replacement is taken at once, while this object is returned only after the delay, so
		// two copies coexist for those three seconds.
		GameObject obj = tikusPool.GetObject();
		obj.transform.position = GameController.instance.tikusSpawnPos.position;
		obj.transform.rotation = GameController.instance.tikusSpawnPos.rotation;
		yield return new WaitForSeconds(3f);
		tikusPool.DestroyObjectPool(gameObject);
	}

	void FixedUpdate() {
		// Casts 1.5 units to the right on obstacleLayer. The hit's lane is found by an exact y
		// match against the spawner's lane references, and stays -1 when none matches.
		RaycastHit2D hit2D = Physics2D.Raycast(transform.position, Vector2.right, 1.5f, obstacleLayer);
		if(hit2D.collider != null) {

			indexObstacle = -1;
			for(int i = 0; i < spawner.yPosRefs.Length; i++) {
				if(hit2D.collider.transform.position.y == spawner.yPosRefs[i].position.y) {
					indexObstacle = i;
				}
			}

			// Switches lanes only when the obstacle sits in the current target lane.
			if(indexObstacle == index) {
				Move();
			}
		}
	}
}
