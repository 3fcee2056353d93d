/*
 * Plays a one-shot sound on each frame where playFlag turns from false to true, using audioClip
 * or, when it's unset, the AudioSource's own clip.
 */
using UnityEngine;

public class Test2_AnimationSound : MonoBehaviour {

	public bool playFlag;
	public AudioClip audioClip;
	public AudioSource audioSource;
	bool prevFlag;

	// Use this for initialization
	void Start () {
		if (audioSource == null) {
			audioSource = GetComponent<AudioSource>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!prevFlag && playFlag && audioSource != null)
			if (audioClip == null)
				audioSource.PlayOneShot(audioSource.clip);
			else
				audioSource.PlayOneShot(audioClip);

		prevFlag = playFlag;
	}
}
