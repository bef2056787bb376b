/*
 * Player character built on CharacterController. Ammo-tagged triggers raise an ammo count that is
 * mirrored to the animator, and each Shoot spends one unit to spawn a projectile. On death it
 * plays clipJatuh, sets the death animation, resets the time scale to 1 and shows gameOverScreen
 * 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class KucingController : CharacterController {
	public ProjectileController projectile;
	public Transform spawnerProjectile;
	public GameObject gameOverScreen;
	public AudioClip clipJatuh;
	public AudioClip clipReload;
	private int ammoCount;

	protected override void Start() {
		base.Start();
	}

	protected override void Update() {
		base.Update();
	}

	public override void Die() {
		// This guard makes the overridden steps run once. base.Die has its own guard, but the
		// sound, animation and coroutine would otherwise repeat.
		if(death)
			return;
		base.Die();
		audioSource.PlayOneShot(clipJatuh);
		animator.SetBool("death", true);
		// Undoes GameController's gradual speed-up, which also keeps the scaled 1.5 s wait below
		// at its real length.
		Time.timeScale = 1f;
		StartCoroutine(GameOverDelay());
	}

	private IEnumerator GameOverDelay() {
		yield return new WaitForSeconds(1.5f);
		gameOverScreen.SetActive(true);
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag.CompareTo("Ammo") == 0) {
			ammoCount++;
			audioSource.PlayOneShot(clipReload);
			animator.SetInteger("ammoCount", ammoCount);
			Destroy(other.gameObject);
		}
	}

	public void Shoot() {
		if(ammoCount > 0 && !death) {
			Instantiate(projectile, spawnerProjectile.position, projectile.transform.rotation);
			animator.Play("ShootCatAnim", 1);
			ammoCount--;
			animator.SetInteger("ammoCount", ammoCount);
		}
	}
}
