/*
 * Sets the assigned Rigidbody2D's velocity to firstVelocity once, at start.
 */
using UnityEngine;

public class Test2_FirstVelocity : MonoBehaviour
{
	public Rigidbody2D rigidbody2D;
	public Vector2 firstVelocity;

	void Start()
	{
		rigidbody2D.velocity = firstVelocity;
	}
}
