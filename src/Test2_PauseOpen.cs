/*
 * Opens the pause menu from an Escape press, read once per key-down, or from a double tap near
 * this object that arrives through the long-touch event of the child HookSendPlane. Escape can
 * also resume when escKeyContinue is set.
 */
using UnityEngine;
using Library;

public class Test2_PauseOpen : MonoBehaviour {
	private SmartPhoneTouchReciever hookSendTouchReciever;
	private Test2_TimeAttackControl timeAttackControl;
	private Test2_PlayerMain playerMain;

	public float clickTimeDist = 0.3f;
	public float lengthDist = 0.2f;
	public bool doubleClickPause = true;
	public bool escKeyPause = true;
	public bool escKeyContinue = false;
	public string configFlag = string.Empty;

	private float clickTime = -1f;
	private int clickCount = 0;

	void Start () {
		timeAttackControl = GameObject.Find ("TimeAttackControl").GetComponent<Test2_TimeAttackControl>();
		this.hookSendTouchReciever = transform.FindChild ("HookSendPlane").GetComponent<SmartPhoneTouchReciever>();
		this.hookSendTouchReciever.LongTouchStartEvent += StartTouch;
	}

	private bool prevKeyHit = false;
	void Update () {
		bool keyHit = Input.GetKey (KeyCode.Escape);
		// Both checks use the state read before either acts, so one press cannot pause and then
		// resume.
		if (!this.prevKeyHit && keyHit) {
			bool isPause = timeAttackControl.IsPauseNow();
			// にポーズ中ではない、エスケープポーズ設定がオンであれば、ポーズを開始する
			if (!isPause && this.escKeyPause) {
				timeAttackControl.Pause ();
			}
			// にポーズ中である、エスケープ解除設定がオンであれば、ポーズを解除する
			if (isPause && this.escKeyContinue) {
				timeAttackControl.UnsetPause ();
			}
		}
		this.prevKeyHit = keyHit;

		// A lone tap is dropped once clickTimeDist passes. With 0.3, taps at 1.0 s and 1.2 s
		// pause, while a second tap at 1.4 s starts a new count.
		if (Time.time - clickTime > this.clickTimeDist) {
			clickCount = 0;
		}
	}

	private void StartTouch (SmartPhoneTouchData	data) {
		float dist = (data.Position - new Vector2(transform.position.x, transform.position.y)).magnitude;
		bool firstFinger = data.FingerID == 0 || data.FingerID == -1;
		// A tap counts only within lengthDist of this object's position, from finger 0 or -1, and
		// while the configFlag setting is off.
		bool isHit = dist < lengthDist && firstFinger && !(Test2_SaveControl.GetConfigSetting (this.configFlag));

		if (isHit) {
			this.clickCount ++;
			clickTime = Time.time;
		}

		if (timeAttackControl.IsPauseNow()) {
			clickTime = -1f;
			clickCount = 0;
		}

		if (this.clickCount >= 2) {
			clickTime = -1f;
			clickCount = 0;
			if (this.doubleClickPause) {
				timeAttackControl.Pause();
			}
		}
	}
}
