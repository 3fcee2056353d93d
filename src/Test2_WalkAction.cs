/*
 * Sets the Rigidbody2D's x velocity to speedScale * walkSpeed with one impulse per Walk call;
 * CanWalk is always true.
 */
using UnityEngine;

public class Test2_WalkAction : MonoBehaviour {
    private new Rigidbody2D rigidbody2D;

    public float walkSpeed = 1;

    // Use this for initialization
    void Start ()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
	}

    public bool CanWalk()
    {
        return true;
    }

    //面に沿って歩く
    public void Walk(float speedScale)
    {
        float targetVelocityX = speedScale * walkSpeed;
        float inputVelocityX = rigidbody2D.velocity.x;
        float velocityDiffX = targetVelocityX - inputVelocityX;
        // The impulse equals mass times the velocity change: a target of 0.5 from a current 2
        // gives -1.5 * mass.
        Vector2 power = new Vector2(velocityDiffX, 0) * rigidbody2D.mass;

        rigidbody2D.AddForce(power, ForceMode2D.Impulse);
    }
}
