/*
 * Plays the assigned sound effect once, on the first frame the attached hit manager reports a hit.
 * After that, setted keeps it silent.
 */
using UnityEngine;

public class Test2_FinalCheckPoint : MonoBehaviour {

	public AudioClip se;
	private Test2_HitManager hitManager;
	private AudioSource audioSource;
	private bool setted = false;

	void Start () {
		hitManager = GetComponent<Test2_HitManager>();
		audioSource = GetComponent<AudioSource>();
	}
	
	void Update () {
		if (hitManager.IsHit && !setted) {
			audioSource.PlayOneShot (se);
			setted = true;
		}
	}
}
