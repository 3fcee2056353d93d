/*
 * Plays a screen transition, then runs the given callback once (nearly every caller loads a scene
 * there). Each Load... call makes an object of its own holding this component and a UI Image: a
 * circle that closes (the fast one in half the time) or opens, or a fade to black. The circle and
 * black art are missing, so the Image is a blank placeholder: the circle is its scale, the fade its
 * alpha. A closed screen stays until the scene changes; an opened one removes its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test2_SceneChangeEffecter : MonoBehaviour {
	const float circleTime = 1f;
	const float circleFastTime = 0.5f;
	const float blackFadeTime = 1f;

	enum Mode {
		CircleClose,
		CircleOpen,
		BlackFadeClose,
	}

	Mode mode;
	float effectTime;
	float timeSum;
	System.Action callback;
	Image image;

	public static void LoadCircleEffecterClose(System.Action action) {
		Create(Mode.CircleClose, circleTime, action);
	}

	public static void LoadCircleEffecterCloseFast(System.Action action) {
		Create(Mode.CircleClose, circleFastTime, action);
	}

	public static void LoadCircleEffecterOpen(System.Action action) {
		Create(Mode.CircleOpen, circleTime, action);
	}

	public static void LoadBlackFadeEffecterClose(System.Action action) {
		Create(Mode.BlackFadeClose, blackFadeTime, action);
	}

	static void Create(Mode mode, float effectTime, System.Action action) {
		GameObject effecterObject = new GameObject("SceneChangeEffecter");
		Test2_SceneChangeEffecter effecter = effecterObject.AddComponent<Test2_SceneChangeEffecter>();
		effecter.image = effecterObject.AddComponent<Image>();
		effecter.mode = mode;
		effecter.effectTime = effectTime;
		effecter.callback = action;
		effecter.Show(0);
	}

	void Update() {
		// callback is cleared once run, so the closed screen just stays.
		if (callback == null)
			return;
		timeSum += Time.deltaTime;
		float rate = Mathf.Min(1f, timeSum / effectTime);
		Show(rate);
		if (rate >= 1f) {
			System.Action action = callback;
			callback = null;
			action();
			if (mode == Mode.CircleOpen)
				Destroy(gameObject);
		}
	}

	// rate 0 is the start of the transition, 1 its end.
	void Show(float rate) {
		if (mode == Mode.BlackFadeClose) {
			image.color = new Color(0, 0, 0, rate);
		} else {
			float scale = mode == Mode.CircleOpen ? rate : 1 - rate;
			transform.localScale = Vector3.one * scale;
		}
	}
}
