/*
 * Turns a checkpoint on when the player first touches it. It moves the player's respawn point to
 * respawnPosition, sets the animator's checked flag and plays the AudioSource clip. Start falls
 * back to this object's own components and transform for any unset reference.
 */
using UnityEngine;

public class Test2_CheckPointMain : MonoBehaviour {
	public Test2_HitManager hitManager;
	public Animator animator;
	public Transform respawnPosition;

	// メインスプライト
	private SpriteRenderer spriteRenderer;

	// 一度ヒットしたか
	private bool onceHitted = false;
	private AudioSource audioSource;

	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		audioSource = GetComponent<AudioSource>();
		if (hitManager == null) {
			hitManager = GetComponent<Test2_HitManager>();
		}
		if (animator == null) {
			animator = GetComponent<Animator>();
		}
		if (respawnPosition == null) {
			respawnPosition = transform;
		}
	}

	void Update () {
		// onceHitted limits this to the first touch, so later touches neither move the respawn
		// point nor replay the effects.
		if (!onceHitted && hitManager.IsHit) {
			var playerMain = Test2_ParentTracker.Track<Test2_PlayerMain>(hitManager.HitCollider.gameObject);
			// Something other than the player touched it: it waits for the player.
			if (playerMain == null) {
				return;
			}
			onceHitted = true;
			playerMain.gameObject.GetComponent<Test2_RespawnPositionReset>().SetRespawnPosition(respawnPosition.position);
			if (animator != null) {
				animator.SetBool ("checked", true);
			}
			if (audioSource != null) {
				audioSource.PlayOneShot (audioSource.clip);
			}
		}
	}
}
