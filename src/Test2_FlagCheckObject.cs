/*
 * Shows or hides its own object once, based on a saved flag. FLAG_ON makes the object active
 * exactly when the flag is set, and FLAG_OFF exactly when it is not.
 */
using UnityEngine;

public class Test2_FlagCheckObject : MonoBehaviour {

	public string flagName = string.Empty;

	// モードの種類
	public enum Mode {
		// フラグがあった時にオンにする
		FLAG_ON,
		// フラグがあった時にオフにする
		FLAG_OFF,
	}
	public Mode mode = Mode.FLAG_ON;

	private bool once = false;

	void Start () {
		// Calling Update here applies the check before the first frame, and once stops it from
		// repeating.
		Update();
	}
	
	// Update is called once per frame
	void Update () {
		if (!once) {
			bool flag = Test2_SaveControl.GetBool (flagName);
			if (this.mode == Mode.FLAG_ON && this.gameObject.activeSelf != flag) {
				this.gameObject.SetActive(flag);
			}

			if (this.mode == Mode.FLAG_OFF && this.gameObject.activeSelf != !flag) {
				this.gameObject.SetActive(!flag);
			}

			once = true;
		}
	}
}
