/*
 * The hook-hit effect on the game UI. StartEffect shows it on the screen over a world point (it stays over
 * that point while the camera moves) at full alpha, and it fades out over fadeTime seconds.
 */
using UnityEngine;

public class Test2_UIEffect : MonoBehaviour {
	public float fadeTime = 0.5f;

	private Camera mcamera;
	private CanvasRenderer canvasRenderer;
	private Vector3 worldPosition;
	private float timeSum;

	void Start () {
		mcamera = GameObject.Find ("ActionGameSystem").GetComponent<Test2_ActionGameSystem> ().camera;
		canvasRenderer = GetComponent<CanvasRenderer> ();

		// Hidden until the first effect.
		timeSum = fadeTime;
		canvasRenderer.SetAlpha (0);
	}

	public void StartEffect (Vector3 position) {
		worldPosition = position;
		timeSum = 0;
		UpdateEffect ();
	}

	void Update () {
		timeSum = Mathf.Min (fadeTime, timeSum + Time.deltaTime);
		UpdateEffect ();
	}

	void UpdateEffect () {
		transform.position = mcamera.WorldToScreenPoint (worldPosition);
		canvasRenderer.SetAlpha (1.0f - timeSum / fadeTime);
	}
}
