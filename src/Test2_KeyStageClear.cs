/*
 * In the editor only, holding keycode longer than escTime triggers an action once per object.
 * Clear mode runs a stage clear on the first Test2_StageClearArea found, and Load mode runs a
 * scene move on the first Test2_SceneMoveArea.
 */
using UnityEngine;

public class Test2_KeyStageClear : MonoBehaviour {

	public KeyCode keycode;

	// 完了状態/ロード
	public enum Mode {
		Clear,
		Load,
	}

	public Mode mode;

	private float escStartTime;
	public float escTime = 1.0f;

	private bool once = false;

	void Update () {
		if (Application.isEditor) {
			bool esc = Input.GetKey (this.keycode );

			if (!esc) {
				escStartTime = Time.time;
			} else if (Time.time - escStartTime > escTime && !once) {
				if (this.mode == Mode.Clear) {
					FindObjectOfType<Test2_StageClearArea>().DoStageClear();
				}

				if (this.mode == Mode.Load) {
					FindObjectOfType<Test2_SceneMoveArea>().LoadMoveScene();
				}
				once = true;
			}
		}
	}
}
