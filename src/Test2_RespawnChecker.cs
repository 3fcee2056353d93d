/*
 * Watches the player's Test2_KillBarListener. When the player is killed (by a Test2_KillBar or by
 * Test2_DamageControl) it calls Test2_SceneRespawnControl.CallPrev once and remembers where the player
 * died; after respawnWaitTime seconds it calls Test2_SceneRespawnControl.Call (the player is put back at
 * the last checkpoint and gets control back) and resets the listener. IsDead() is true in between.
 */
using UnityEngine;

public class Test2_RespawnChecker : MonoBehaviour {

	public float respawnWaitTime = 1.0f;

	private Test2_KillBarListener killBarListener;
	private bool isDead;
	private float deadTime;
	private Vector3 deadPosition;

	void Start () {
		killBarListener = GetComponent<Test2_KillBarListener> ();
	}

	void Update () {
		if (!isDead) {
			if (killBarListener.IsKilled ()) {
				isDead = true;
				deadTime = 0;
				deadPosition = transform.position;
				Test2_SceneRespawnControl.CallPrev ();
			}
			return;
		}

		deadTime += Time.deltaTime;
		if (deadTime >= respawnWaitTime) {
			// Reset the listener after the respawn: kills while waiting do not count again.
			Test2_SceneRespawnControl.Call ();
			killBarListener.Reset ();
			isDead = false;
		}
	}

	public bool IsDead () {
		return isDead;
	}

	public Vector3 GetDeadPosition () {
		return deadPosition;
	}
}
