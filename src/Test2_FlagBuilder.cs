/*
 * Holds a flag prefab slot and a builded flag, and its Update does nothing.
 */
using UnityEngine;

public class Test2_FlagBuilder : MonoBehaviour {

	public GameObject flagPrefab;
	private Test2_ActionGameSystem actionGameSystem;

	// やったぜ。
	private bool builded = false;

	// Update is called once per frame
	void Update () {
	}
}
