/*
 * Keeps the cursor inside the window while limiting is on. SetLimit switches the cursor lock
 * between Confined and None. In a window outside the editor, FixedUpdate also uses ProMouse to
 * pull the cursor back out of the padding margins.
 */
using UnityEngine;

public class Test2_MouseCursorLimt : MonoBehaviour {
	[SerializeField]
	private bool _isLimited = false;
	public bool IsLimited { get { return this._isLimited; } }

	public bool limitInEditor = false;

	public float paddingLeft = 40;
	public float paddingRight = 40;
	public float paddingTop = 60;
	public float paddingBottom = 40;

	void Awake () {
		ProMouse.Instance.GetLocalMousePosition();

		SetLimit (_isLimited, true);
	}
	
	public void SetLimit(bool flg, bool powerSet = false) {
		// A change applies only when the value differs, unless powerSet is passed; Awake uses
		// powerSet to apply the serialized starting state.
		if (this._isLimited != flg || powerSet) {
			this._isLimited = flg;

			if (flg) {
				// EDITORの時はLockedにしない
				Cursor.lockState = CursorLockMode.Confined;
			}

			if (!flg) {
				Cursor.lockState = CursorLockMode.None;
			}
		}
	}

	// 制限を実行
	void FixedUpdate () {
		if (_isLimited && !IsFullScreen() && !IsEditor()) {
			Vector2 pos = ProMouse.Instance.GetLocalMousePosition();
			Vector2 size = new Vector2(Screen.width, Screen.height);

			Vector2 mod = pos;
			// Y takes its minimum from the bottom padding. On an 800x600 window with the default
			// padding, x is held within 40 to 760 and y within 40 to 540.
			mod.x = Mathf.Max(paddingLeft, Mathf.Min(Screen.width - paddingRight, pos.x));
			mod.y = Mathf.Max(paddingBottom, Mathf.Min(Screen.height - paddingTop, pos.y));

			if (pos.x != mod.x || pos.y != mod.y) {
				ProMouse.Instance.SetCursorPosition((int)mod.x, (int)mod.y);
			}
		}
	}

	bool IsEditor () {
		// Returns true only in the editor with limitInEditor off, so turning that option on lets
		// the clamp run while editing.
		return Application.isEditor && !this.limitInEditor;
	}

	bool IsFullScreen () {
		return Screen.fullScreen;
	}
}
