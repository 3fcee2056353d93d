/*
 * Each frame shows the player's lifePoint in the life UI, and loads the game-over scene once it
 * falls below zero.
 */
using UnityEngine;

public class Test2_LifeControl : MonoBehaviour {

	public Test2_LifeUIControl lifeUIControl;
	public string gameOverSceneName;

	public Test2_PlayerMain playerMain;

	void Update () {
		if (playerMain != null) {
			if (lifeUIControl != null) {
				lifeUIControl.SetNum (playerMain.lifePoint);
			}

			if (playerMain.lifePoint < 0) {
				Application.LoadLevel (gameOverSceneName);
			}
		}
	}
}
