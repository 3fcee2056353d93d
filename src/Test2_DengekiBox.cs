/*
 * Plays a looping sound while the sibling Test2_SimpleMove reports movement. befMove holds last
 * frame's state, so the loop starts on the frame movement begins; on the frame it ends, the loop
 * stops and stopSound plays once.
 */
using UnityEngine;

public class Test2_DengekiBox : MonoBehaviour {

	//-----------------------------------------
	// 　Field
	//-----------------------------------------

	//setting
	public AudioClip stopSound;
	public float stopSoundVolume = 1;

	private Test2_SimpleMove simpleMove;
	public AudioSource audioSource;
	private bool befMove;

	//-----------------------------------------
	// 　unity function
	//-----------------------------------------
	void Start () {
		simpleMove = GetComponent<Test2_SimpleMove>();
	}

	void Update() {

		bool moving = simpleMove.IsMoving();
		if (!moving && befMove) {
			audioSource.Stop();

			//SE
			if (stopSound != null) {
				audioSource.PlayOneShot(stopSound, stopSoundVolume);
			}
		}

		if (moving && !befMove) {
			audioSource.Play();
		}

		befMove = moving;
	}

}
