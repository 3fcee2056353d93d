/*
 * Loads the title scene once Escape has been held longer than escTime. Every frame without the key
 * resets the start time, so only a continuous hold counts.
 */
using UnityEngine;

public class Test2_EscapeTitleMove : MonoBehaviour {

	private float escStartTime;
	public float escTime = 1.0f;
	public string titleName = string.Empty;

	// A key already held when the scene starts counts from here.
	void Start () {
		escStartTime = Time.time;
	}

	// Update is called once per frame
	void Update () {
		bool esc = Input.GetKey (KeyCode.Escape);
		if (!esc) {
			escStartTime = Time.time;
		} else if (Time.time - escStartTime > escTime) {
			Application.LoadLevel (titleName);
		}
	}
}
