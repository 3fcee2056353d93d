/*
 * Moves this object to the mouse's screen-space position whenever UpdatePosition is called.
 */
using UnityEngine;

public class Test2_SimpleMouseIcon : MonoBehaviour 
{
	public Camera camera;

	void Start () {
	
	}

	public void UpdatePosition()
	{
		transform.position = Input.mousePosition;
	}
}
