/*
 * At start, if the key stored by Test2_SceneMoveArea equals loadKey, clears the key and moves the
 * player from the ActionGameSystem object to this point.
 */
using UnityEngine;

public class Test2_SceneStartPoint : MonoBehaviour
{
	public string loadKey = string.Empty;

	void Start()
	{
		if(Test2_SceneMoveArea.LoadKey == loadKey)
		{
			Test2_SceneMoveArea.ResetKey();
			
			Test2_PlayerMain playerMain = GameObject.Find("ActionGameSystem").GetComponent<Test2_ActionGameSystem>().player;
			playerMain.gameObject.transform.position = this.transform.position;
		}
	}
}
