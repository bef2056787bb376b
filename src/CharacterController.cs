/*
 * Base mover for the two-lane characters. Each frame it advances along x by speedX times
 * speedMultiply and eases y toward targetYs[index] at speedY, moving through the Rigidbody2D. Move
 * toggles the target lane, and Die, which any collision also triggers, disables the collider and
 * stops the movement.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour {
	public float speedX;
	public float speedY;
	public float speedMultiply = 1;
	public float[] targetYs;
	protected Collider2D col;
	protected int index;
	protected Rigidbody2D rb;
	protected bool death;
	protected Animator animator;
	protected AudioSource audioSource;

	/// <summary>
	/// Subclasses that override Start must call base.Start before they use rb, col, animator or
	/// audioSource.
	/// </summary>
	protected virtual void Start() {
		rb = GetComponent<Rigidbody2D>();
		col = GetComponent<Collider2D>();
		animator = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
	}

	protected virtual void Update() {
		if(!death) {
			Vector3 p = Vector3.right * speedX * speedMultiply * Time.deltaTime + transform.position;
			p.y = Mathf.MoveTowards(transform.position.y, targetYs[index], speedY * Time.deltaTime);
			rb.MovePosition(p);
		}
	}

	public virtual void Die() {
		if(!death) {
			col.enabled = false;
			death = true;
		}
	}

	public void Move() {
		// Repeat wraps index+1 into [0,2), so index alternates 0, 1, 0. Only the first two
		// targetYs entries are ever used.
		index = (int)Mathf.Repeat(index + 1, 2);
	}

	private void OnCollisionEnter2D(Collision2D coll) {
		Debug.Log("tabrak");
		Die();
	}
}
