/*
 * Tilts the object about z by a speed that grows while the right or left hit manager reports a
 * hit. When neither does and autoBackSwitch is on, the speed eases the tilt back toward level. The
 * angle lives in localRotationZ, is kept within ±rotateAngleMax, and only its change is applied to
 * the transform.
 */
using UnityEngine;

public class Test2_Seesaw : MonoBehaviour
{	
    public Test2_HitManager leftHitManager;
    public Test2_HitManager rightHitManager;

	// ローカルのZ回転角
    private float rotateSpeed;  
    private float localRotationZ;

    // 最大いくつ回転するのか
    public float rotateAngleMax = 30;
    public float rotateAcceleration = 1;
    public float rotateBackAcceleration = 1;
    public bool autoBackSwitch = true;
    
    void FixedUpdate()
    {
        if (rightHitManager.IsHit)
        {
            // A right hit lowers the speed and a left hit raises it, so hits on both sides cancel.
            rotateSpeed -= rotateAcceleration * Time.deltaTime;
        }
        if (leftHitManager.IsHit)
        {
            rotateSpeed += rotateAcceleration * Time.deltaTime;
        }
        if (autoBackSwitch && !rightHitManager.IsHit &&  !leftHitManager.IsHit)
        {
        	float baseRotation = GetRotation();

        	if(baseRotation == 0)
	        {
	           	rotateSpeed = 0;
	        }
	        if(baseRotation < 0)
	        {
	            // Caps the return speed so one step never passes level; e.g. at -10 the speed is
	            // at most 9.9, leaving -0.1.
	            rotateSpeed = Mathf.Min(-baseRotation * 0.99f, rotateSpeed + rotateBackAcceleration * Time.deltaTime);
	        }
	        if(baseRotation > 0)
	        {
	            rotateSpeed = Mathf.Max(-baseRotation * 0.99f, rotateSpeed - rotateBackAcceleration * Time.deltaTime);
	        }
        }

        // rotateSpeed is added once per physics step, so it is measured in degrees per step.
        float newRotation = GetRotation() + rotateSpeed;

        // Reaching either limit clamps the angle and zeroes the speed, so the tilt stops there.
        if (newRotation < -rotateAngleMax)
        {
            rotateSpeed = 0;
            newRotation = -rotateAngleMax;
        }
        
        if (newRotation > rotateAngleMax)
        {
            rotateSpeed = 0;
            newRotation = rotateAngleMax;
        }

        SetRotation(newRotation);
    }

    // ローカルのZ回転角を設定する
    private void SetRotation(float angle)
    {
        // Applies only the change since the last call, so the rotation the object started with
        // stays as its level pose.
        float diff = angle - localRotationZ;
        localRotationZ = angle;
        
        transform.Rotate(0, 0, diff);
    }
    
	// z軸 -180 ~ 180 に補正する
    private float GetRotation()
    {
        float z = localRotationZ;

        while(z < -180) z += 360;
        while(z >= 180) z -= 360;

        return z; 
    }
}//end class
