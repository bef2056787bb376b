/*
 * Moves along the local right axis at speed units per second, and destroys itself after travelling
 * range units or on any collision.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour {
	public float speed = 100;
	public float range = 14;
	private float travelDistance;

	private void Update() {
		transform.Translate(Vector3.right * speed * Time.deltaTime);
		travelDistance += speed * Time.deltaTime;
		if(travelDistance > range) {
			Destroy(gameObject);
		}
	}

	private void OnCollisionEnter2D(Collision2D other) {
		Destroy(gameObject);
	}
}
