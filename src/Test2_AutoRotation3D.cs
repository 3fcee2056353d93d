/*
 * Spins the object each physics step by rotateSpeed degrees per second on each axis, using the
 * game's own time step.
 */
using UnityEngine;

public class Test2_AutoRotation3D : MonoBehaviour
{
	public Vector3 rotateSpeed;
	
	void FixedUpdate ()
	{
		transform.Rotate(rotateSpeed * Test2_TimeControl.DeltaTime);
 	}
}//end class
