/*
 * Makes a child sprite lag behind its moving parent. Each LateUpdate it shifts the local position
 * back by movePercent of the parent's movement. Once the accumulated shift exceeds the sprite's
 * width, it jumps forward one width so the sprite tiles without end.
 */
using UnityEngine;

public class ParallaxMovement : MonoBehaviour {
	public float movePercent;
	private Transform parent;
	private float distance;
	private Vector3 lastParentPosition;
	private SpriteRenderer spriteRenderer;
	private float width;

	private void Start() {
		parent = transform.parent;
		lastParentPosition = parent.position;
		spriteRenderer = GetComponent<SpriteRenderer>();
		width = spriteRenderer.bounds.extents.x * 2;
		distance = 0;
	}

	private void LateUpdate() {
		float beforeX = transform.localPosition.x;
		// Example: the parent moves 2 right with movePercent 0.5, so local x drops by 1 and the
		// world x advances only 1.
		transform.localPosition -= (parent.position - lastParentPosition) * movePercent;
		distance += Mathf.Abs(beforeX - transform.localPosition.x);
		if(distance > width) {
			transform.Translate(Vector3.right * width);
			distance -= width;
		}

		lastParentPosition = parent.position;
	}
}
