using UnityEngine;

public class Test2_PlayerPositionSetter : MonoBehaviour {

    Test2_ActionGameSystem actionGameSystem;

	// Use this for initialization
	void Start() {
		if(Application.isEditor) {
            actionGameSystem = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>();
			
			if(actionGameSystem == null) {
				return;
			}

			var player = actionGameSystem.player;

			var obj = player.gameObject;
			obj.transform.position = this.transform.position;
            player.gameObject.GetComponent<Test2_RespawnPositionReset>().SetRespawnPosition(this.transform.position);
		}
	}
}
