/*
 * Loads the scene named in sceneName when ChangeScene is called.
 */
using UnityEngine;

public class Test2_SceneChangeButton : MonoBehaviour 
{
	public string sceneName;
	public void ChangeScene()
	{
		Application.LoadLevel( this.sceneName );
	}
}
