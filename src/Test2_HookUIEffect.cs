/*
 * Pairs a Test2_UIEffect with an AudioSource on the same object, so one call plays the effect at a
 * position and a one-shot sound.
 */
using UnityEngine;

public class Test2_HookUIEffect : MonoBehaviour {

    AudioSource audioSource;
    Test2_UIEffect uiEffect;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        uiEffect = GetComponent<Test2_UIEffect>();
    }

    public void StartEffect(Vector3 position, AudioClip audioClip)
    {
        uiEffect.StartEffect(position);
        audioSource.PlayOneShot(audioClip);
    }
}
