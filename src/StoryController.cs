/*
 * Shows a sequence of sprites on a UI Image. Each sprite fades from a black tint to white, holds
 * for showDelay seconds, then fades back to black before the next sprite starts the same cycle.
 * After the last sprite, nextScene is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoryController : MonoBehaviour {
	public Vector2[] points;
	public float showDelay;
	public List<Sprite> sprites;
	public string nextScene;

	private int index = 0;
	private Image image;
	private Vector2 startPos;

	private void Start() {
		image = GetComponent<Image>();
		startPos = transform.position;
		image.sprite = sprites[index];
		StartCoroutine(Splash());
	}

	private void Update() {

	}

	private IEnumerator Moving() {
		if(points != null) {
			transform.position = startPos + points[index];
			// Starts at startPos plus the offset and slides toward startPos minus the offset at
			// 0.1 units per second, stopping only on an exact match.
			while((Vector2)transform.position != startPos - points[index]) {
				transform.position = Vector3.MoveTowards(transform.position, startPos - points[index], Time.deltaTime * 0.1f);
				yield return new WaitForSeconds(0);
			}
		}
	}

	private IEnumerator Splash() {
		float dur = 10f;

		image.color = Color.black;
		float startTime = Time.time;
		while(image.color != Color.white) {
			// Lerps from the current colour with a growing factor. Lerp clamps that factor at 1,
			// so the colour reaches exact white within 10 seconds and the loop ends.
			image.color = Color.Lerp(image.color, Color.white, (Time.time - startTime) / dur);
			yield return null;
		}


		yield return new WaitForSeconds(showDelay);

		startTime = Time.time;
		while(image.color != Color.black) {
			image.color = Color.Lerp(image.color, Color.black, (Time.time - startTime) / dur);
			yield return null;
		}

		if(index < sprites.Count - 1) {
			index++;
			image.sprite = sprites[index];
			// Each sprite runs in a new Splash coroutine started by the previous one, which then
			// finishes.
			StartCoroutine(Splash());
		}
		else {
			Application.LoadLevel(nextScene);
		}
	}
}
