/*
 * In the editor, holding keycode longer than escTime starts the closing circle transition once.
 * The transition's callback then loads sceneName.
 */
using UnityEngine;

public class Test2_MoveScene : MonoBehaviour {
	// シーン名と起動条件
	public KeyCode keycode;
	public string sceneName;
	
	private float escStartTime;
	public float escTime = 1.0f;
	
	private bool once = false;

	void Update () {
		if (Application.isEditor) {
			bool esc = Input.GetKey (this.keycode );
			
			if (!esc) {
				escStartTime = Time.time;
			} else if (Time.time - escStartTime > escTime && !once) {
				Test2_SceneChangeEffecter.LoadCircleEffecterClose(LoadFunc);
				once = true;
			}
		}
	}

	void LoadFunc() {
		Application.LoadLevel (this.sceneName);
	}
}
