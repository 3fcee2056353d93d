/*
 * GoTitleScene loads the scene named in titleSceneName, with no transition effect.
 */
using UnityEngine;

public class Test2_GoTitleButton : MonoBehaviour 
{
	public string titleSceneName;

	public void GoTitleScene()
	{
		Application.LoadLevel(titleSceneName);
	}
}
