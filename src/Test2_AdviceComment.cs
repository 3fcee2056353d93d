/*
 * The advice character of a scene. Set shows a comment in its speech panel for the given seconds
 * with the face for talking; when the time is over the panel hides and the character keeps the
 * face for after. Faces are sprites, one a FaceMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_AdviceComment : SingletonMonoBehaviour<Test2_AdviceComment> {

	public enum FaceMode {
		基本,
	}

	public GameObject panel;
	public Text commentText;
	public Image faceImage;
	public Sprite[] faceSprites;

	float restTime;
	FaceMode afterFace;

	public static void Set(string text, float seconds, FaceMode face, FaceMode afterFace) {
		Test2_AdviceComment advice = Instance;
		advice.commentText.text = text;
		advice.restTime = seconds;
		advice.faceImage.sprite = advice.faceSprites [(int)face];
		advice.afterFace = afterFace;
		advice.panel.SetActive (true);
	}

	void Update() {
		if (panel.activeSelf) {
			restTime -= Time.deltaTime;
			if (restTime <= 0) {
				panel.SetActive (false);
				faceImage.sprite = faceSprites [(int)afterFace];
			}
		}
	}
}
