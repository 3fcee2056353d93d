/*
 * Takes damage for the player: a damage of 1 (a full one) kills the player through its
 * Test2_KillBarListener, the way a kill bar does, and less does nothing; Test2_RespawnChecker then
 * handles the death.
 */
using UnityEngine;

public class Test2_DamageControl : MonoBehaviour {

	private Test2_KillBarListener killBarListener;

	void Start () {
		killBarListener = GetComponent<Test2_KillBarListener> ();
	}

	public void SetDamage (float damage) {
		if (damage >= 1.0f) {
			killBarListener.DoKill ();
		}
	}
}
