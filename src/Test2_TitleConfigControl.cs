/*
 * Deletes all data in two steps. OpenMaziDeleate records the time and sets the button animator's
 * "mazi" flag. MaziDeleate acts only after maziDeleateDist seconds have passed, then clears saves
 * and logs and loads the title scene.
 */
using UnityEngine;

public class Test2_TitleConfigControl : MonoBehaviour 
{
	public GameObject buttonObject;
	public float maziDeleateDist = 3f;
	public string titleName = "newTitle";

	private float maziDeleateSetTime = 1000000000000f;

	public void OpenMaziDeleate()
	{
		maziDeleateSetTime = Time.time;
		buttonObject.GetComponent<Animator>().SetBool( "mazi", true );
	}

	public void MaziDeleate()
	{
		if( Time.time - maziDeleateSetTime > maziDeleateDist ){
			Test2_SceneChangeEffecter.LoadCircleEffecterClose( _MaziDeleate );
		}
	}

	private void _MaziDeleate()
	{
		Test2_SaveControl.DeleteAll();
		Test2_PlayerLogManager.DeleteAll();
		
		Application.LoadLevel( titleName );

	}
}
