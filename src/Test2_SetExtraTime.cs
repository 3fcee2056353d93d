/*
 * In extra mode, adds a clear entry for stage "extra" under the name "---" with the elapsed
 * time-attack time when the scene starts.
 */
using UnityEngine;

public class Test2_SetExtraTime : MonoBehaviour {
	void Start() {
		float time = Test2_TimeAttackControl.s_passedTime;
		if (Test2_SaveControl.GetBool ("IsExtraMode")) {
			Test2_PlayerLogManager.AddClearData ("---", "extra", 1, time, Vector2.zero);
		}
	}
}
