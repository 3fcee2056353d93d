/*
 * In the editor only, moves the player to this object's position and makes that position the
 * player's respawn point. It does nothing if no ActionGameSystem object or component is found.
 */
using UnityEngine;

public class Test2_PlayerPositionSetter : MonoBehaviour {

    Test2_ActionGameSystem actionGameSystem;

	// Use this for initialization
	void Start() {
		if(Application.isEditor) {
            GameObject systemObject = GameObject.Find("ActionGameSystem");
            actionGameSystem = systemObject != null ? systemObject.GetComponent<Test2_ActionGameSystem>() : null;
			
			if(actionGameSystem == null) {
				return;
			}

			var player = actionGameSystem.player;

			player.gameObject.transform.position = this.transform.position;
            player.gameObject.GetComponent<Test2_RespawnPositionReset>().SetRespawnPosition(this.transform.position);
		}
	}
}
