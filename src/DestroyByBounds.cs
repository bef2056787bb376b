/*
 * Destroys every object whose collider enters this object's trigger.
 */
using UnityEngine;

public class DestroyByBounds : MonoBehaviour {
	private void OnTriggerEnter2D(Collider2D other) {
		Destroy(other.gameObject);
	}
}
