/*
 * While a player is in this hit area, its control is turned off and its analog input is forced to
 * walkSpeed along x, reapplied every frame. When nothing is hit, the remembered player gets zero
 * input and control back. Only the last player found is remembered.
 */
using UnityEngine;

public class Test2_PlayerWalkArea : MonoBehaviour {
	public Test2_HitManager hitManager;

	public float walkSpeed = 1;

	private Test2_PlayerMain playerMain;

	void Update() {
		if (hitManager.IsHit) {
			foreach (var hit in hitManager.HitColliders) {
				Test2_PlayerMain player = Test2_ParentTracker.Track<Test2_PlayerMain> (hit.gameObject);
				if (player != null) {
					playerMain = player;
					SetPlayerData ();
				}
			}
		} else {
			if (playerMain != null) {
				ReversePlayerData ();
				playerMain = null;
			}
		}
	}


	void SetPlayerData() {
		playerMain.controledAnalogpad = new Vector2 (walkSpeed, 0);
		playerMain.canControl = false;
	}

	void ReversePlayerData() {
		playerMain.controledAnalogpad = new Vector2 (0, 0);
		playerMain.canControl = true;

	}
}
