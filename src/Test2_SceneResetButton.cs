/*
 * Reloads the currently loaded scene each time the assigned touch receiver reports a tap.
 */
using UnityEngine;
using Library;

public class Test2_SceneResetButton : MonoBehaviour 
{
	public SmartPhoneTouchReciever touchReciever;

	// Use this for initialization
	void Start () {
		touchReciever.TapEvent += TouchFunction;
	}

	private void TouchFunction( SmartPhoneTouchData data )
	{
		Application.LoadLevel( Application.loadedLevelName );
	}
}
