/*
 * Mirrors the hit state into the animator's "hitting" bool and keeps an optional looping
 * AudioSource playing, swapping its clip to speedClip while hit and normalClip otherwise.
 */
using UnityEngine;

public class Test2_RobotAnimator : MonoBehaviour {

	public Test2_HitManager hitManager;
	public Animator animator;

	public AudioSource audioSource = null;
	public AudioClip speedClip = null;
	public AudioClip normalClip = null;

	// Update is called once per frame
	void Update () {
		animator.SetBool("hitting", hitManager.IsHit);
		if (audioSource != null) audioSource.loop = true;
		if (audioSource != null && !audioSource.isPlaying) {
			audioSource.Play();
		}

		if (hitManager.IsHit) {
			if (audioSource != null && audioSource.clip != speedClip) {
				audioSource.clip = speedClip;
			}
		}
		else {
			if (audioSource != null && audioSource.clip != normalClip) {
				audioSource.clip = normalClip;
			}
		}
	}
}
