/*
 * Holds the title screen actions. The start action works only after startTime seconds and only
 * once: it plays a circle transition, then loads the main or tutorial scene depending on the saved
 * tutorial state. The other action loads the saved interrupted stage.
 */
using UnityEngine;

public class Test2_FregeTitleControl : MonoBehaviour {
	public string nextSceneName;
	public string tutorialSceneName;
	float timeSum;
	bool once;
	public float startTime = 2f;

	void Update() {
		timeSum += Time.deltaTime;
	}

	public void LoadStartSceneFunc() {
		if (!once && timeSum > startTime) {
			Test2_SceneChangeEffecter.LoadCircleEffecterClose (LoadStartScene);
			once = true;
		}
	}

	void LoadStartScene() {
		Test2_SaveControl.ResetIntruptStage ();
		bool tutorialEnded = Test2_SaveControl.IsTutorialEnd ();
		if (tutorialEnded) {
			Application.LoadLevel (nextSceneName);
		}
		if (!tutorialEnded) {
			Application.LoadLevel (tutorialSceneName);
		}
	}

	public void LoadInterruptScene() {
		string interruptedStage = Test2_SaveControl.GetIntaruptStage ();
		Test2_SaveControl.ResetIntruptStage ();
		Application.LoadLevel (interruptedStage);
	}
}
