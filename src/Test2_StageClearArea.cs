/*
 * The goal of a stage. When the Test2_HitManager on it reports the player, or when DoStageClear is
 * called (Test2_KeyStageClear), it clears the stage once through the time-attack control of the
 * stage's Test2_ActionGameSystem.
 */
using UnityEngine;

public class Test2_StageClearArea : MonoBehaviour {

	Test2_HitManager hitManager;

	bool cleared;

	void Start() {
		hitManager = GetComponent<Test2_HitManager>();
	}

	void Update() {
		if (hitManager.IsHit) {
			DoStageClear();
		}
	}

	// Only the first call clears: SetClearStage also takes control from the player, which
	// CloseClearStage gives back later.
	public void DoStageClear() {
		if (cleared)
			return;
		cleared = true;
		GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>().timeAttackControl.SetClearStage(true);
	}
}
