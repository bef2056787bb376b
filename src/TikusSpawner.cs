/*
 * Its Start and Update do nothing.
 */
using UnityEngine;

public class TikusSpawner : MonoBehaviour {
	private void Start() {

	}

	private void Update() {
	}
}
