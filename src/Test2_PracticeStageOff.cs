/*
 * Hides this object at start whenever the action game system reports that the stage is not a
 * normal stage.
 */
using UnityEngine;

public class Test2_PracticeStageOff : MonoBehaviour {
	
    Test2_ActionGameSystem actionGameSystem;
	
	// Use this for initialization
	void Start() {
        actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
		if(!actionGameSystem.IsNormalStage()) {
			this.gameObject.SetActive(false);
		}
	}
}
