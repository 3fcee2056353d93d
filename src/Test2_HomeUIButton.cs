/*
 * A Unity component whose Start and Update methods are both empty.
 */
using UnityEngine;

public class Test2_HomeUIButton : MonoBehaviour
{

	void Start ()
	{

	}

	void Update ()
	{
	
	}
}
