/*
 * Put on a ground object: the footstep sounds (A and B, alternating) the player makes walking on it and
 * the sound a hook makes when it sticks to it.
 */
using UnityEngine;

public class Test2_GroundSound : MonoBehaviour {
	public AudioClip walkSoundA;
	public AudioClip walkSoundB;
	public AudioClip hookSound;

	public AudioClip GetWalkSoundA () {
		return walkSoundA;
	}

	public AudioClip GetWalkSoundB () {
		return walkSoundB;
	}

	public AudioClip GetHookSound () {
		return hookSound;
	}
}
