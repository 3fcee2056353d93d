/*
 * Swings the object around its start with sine offsets of size moveX on x and moveY on y, whose
 * degree angles advance by anglerSpeedX and anglerSpeedY per second. Each physics step adds only
 * the change in target, so a nonzero first angle moves the swing's center away from the start. The
 * defaults sweep x by ±4 over 4 seconds.
 */
using UnityEngine;

public class Test2_SinMove : MonoBehaviour
{
    public float firstAngleX;
    public float firstAngleY;
    public float anglerSpeedX = 90;
    public float anglerSpeedY = 90;
    public float moveX = 4;
    public float moveY = 0;

    private float angleX;
    private float angleY;
    private Vector3 firstPosition;

    void Start()
    {
        angleX = this.firstAngleX;
        angleY = this.firstAngleY;
        this.firstPosition = this.transform.position;
        
    }


    void FixedUpdate()
    {
        Vector3 prePosition = GetTargetPosition();
        
        this.angleX += anglerSpeedX * Test2_TimeControl.DeltaTime;
        this.angleY += anglerSpeedY * Test2_TimeControl.DeltaTime;
        
        Vector3 newPosition = GetTargetPosition();

        this.transform.position += newPosition - prePosition;
    }

    private Vector2 GetTargetPosition()
    {
        float x = moveX * Mathf.Sin(this.angleX / 180 * Mathf.PI);
        float y = moveY * Mathf.Sin(this.angleY / 180 * Mathf.PI);

        return firstPosition + new Vector3(x, y);
    }


}
