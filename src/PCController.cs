/*
 * Keyboard input for the KucingController: the Jump button switches lanes and the Submit button
 * shoots.
 */
using UnityEngine;

public class PCController : MonoBehaviour {
	KucingController kucing;

	private void Start() {
		kucing = FindObjectOfType<KucingController>();
	}

	private void Update() {
		if(Input.GetButtonDown("Jump")) {
			kucing.Move();
		}
		if(Input.GetButtonDown("Submit")) {
			kucing.Shoot();
		}
	}
}
