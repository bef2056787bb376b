/*
 * Spins the object about its y axis at 200 degrees per second.
 */
using UnityEngine;

public class Rotating : MonoBehaviour {
	private void Start() {

	}

	private void Update() {
		transform.Rotate(Vector3.up * Time.deltaTime * 200);
	}
}
