/*
 * A static StartUI sets the animator's IsOpen flag on the most recently awakened instance, and
 * Update clears it after more than 0.3 seconds of frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_PracticeAddUI : MonoBehaviour {

	static Test2_PracticeAddUI Instance;

	public Image image;
	public Animator animator;
	bool opened = false;
	float timeSum = 0;

	public static void StartUI() {
		Instance.OpenWindow();
	}

	public void OpenWindow() {
		Instance.animator.SetBool("IsOpen", true);
		opened = true;
		timeSum = 0;

	}

	void Awake() {
		Instance = this;
	}

	// Update is called once per frame
	void Update () {

		if (opened) {
			timeSum += Time.deltaTime;
			if (timeSum > 0.3f) {
				opened = false;
				Instance.animator.SetBool("IsOpen", false);
			}
		}
	}
}
