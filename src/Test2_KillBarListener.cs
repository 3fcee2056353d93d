/*
 * Holds a kill flag that DoKill sets and Reset clears.
 */
using UnityEngine;

public class Test2_KillBarListener : MonoBehaviour {

	private bool isKilled;

	public bool IsKilled() {
		return isKilled;
	}

	public void DoKill() {
		isKilled = true;
	}

	public void Reset() {
		isKilled = false;
	}
}
