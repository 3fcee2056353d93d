/*
 * Plays the ending animation in step with the music: Start marks stage 5 cleared and sets the
 * animator to the music's playback time. Each press of L jumps both the animation and the music
 * ahead 10 seconds. Holding the left button after fastScrollStart plays at fastScrollSpeed. Escape
 * or Ctrl makes the animation run almost instantly and shows endImage. Move fades to black and
 * loads nextSceneName only when clickToMove is set.
 */
using UnityEngine;
using UnityEngine.Experimental.Director;
using UnityEngine.UI;

public class Test2_EndingScroll : MonoBehaviour {
	public string nextSceneName = "newTitle";
	Animator animator;

	public float fastScrollStart = 10;
	public float fastScrollSpeed = 3;
	public bool clickToMove;

	public PlayEndingMovie playEndingMovie;

	public Image endImage;

	void Start() {
		animator = GetComponent<Animator> ();
		Test2_SaveControl.SetBool ("StageClear5", true);
		animator.SetTime( SingletonMonoBehaviour<Test2_BGMManager>.Instance.GetBGMSource().time );
	}

	bool prevHit;
	void Update() {

		bool keyInput = Input.GetKey (KeyCode.L);
		// prevHit gives edge detection, so holding L jumps only once per press.
		if (!prevHit && keyInput) {
			AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo (0);
			AnimatorClipInfo[] clipInfos = animator.GetCurrentAnimatorClipInfo (0);
			animator.SetTime (animator.GetTime () + 10);

			var source = SingletonMonoBehaviour<Test2_BGMManager>.Instance.GetBGMSource();
			source.time += 10;
		}
		prevHit = keyInput;

		bool isMousePressed = animator.GetTime () > fastScrollStart && Input.GetMouseButton (0);
		animator.speed = isMousePressed ? fastScrollSpeed : 1;


		if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
			// This overrides the speed set just above for as long as the key is held.
			animator.speed = 1000000;
			endImage.gameObject.SetActive (true);
		}
	}

	public void Move() {
		if (clickToMove) {
			Test2_SceneChangeEffecter.LoadBlackFadeEffecterClose (_LoadNextScene);
		}
	}

	void _LoadNextScene() {
		Application.LoadLevel (nextSceneName);
	}
}
